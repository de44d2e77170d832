using UnityEngine;

/// <summary>
/// The wheel that rolls each turn. A person taps it; a computer player's spins by itself. The roll,
/// 1 to 6, goes to GameSceneScript.MoveCurrentPlayer once the wheel is hidden again.
/// </summary>
public class Wheel : MonoBehaviour {

	[SerializeField]
	private GameObject GameScript;

	private int rolledNumber;

	public void ShowWheel(bool isHumanPlayer){

		transform.localScale = new Vector2(0.001f,0.001f);
		iTween.ScaleTo(gameObject,iTween.Hash("scale",new Vector3(1f,1f,1f),"time",0.25f,"easetype",iTween.EaseType.easeOutBack));

		// Only a person may tap the wheel; a computer player's spins after a short pause.
		GetComponent<tk2dButton>().enabled = isHumanPlayer;

		if(!isHumanPlayer){
			Invoke("SpinWheel",1f);
		}
	}

	//-- ON Wheel tap
	private void WheelButtonPress() {

		GetComponent<tk2dButton>().enabled = false;
		SpinWheel();
	}

	private void SpinWheel(){

		rolledNumber = Random.Range(1,7);
		Debug.Log("wheel: " + rolledNumber);

		iTween.ScaleTo(gameObject,iTween.Hash("scale",new Vector3(0.001f,0.001f,1f),"delay",0.5f,"time",0.25f,"easetype",iTween.EaseType.easeInBack));
		Invoke("HandOnRoll",0.75f);
	}

	private void HandOnRoll(){

		gameObject.SetActive(false);
		GameScript.GetComponent<GameSceneScript>().MoveCurrentPlayer(rolledNumber);
	}
}
