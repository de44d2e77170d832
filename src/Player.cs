using UnityEngine;

/// <summary>
/// Holds one player's board state and updates its on-screen badge.
/// </summary>
public class Player : MonoBehaviour {

	public tk2dTextMesh PlayerBadgeLabel;

	public string PlayerName;
	/// <summary>
	/// Board squares start at 1.
	/// </summary>
	public int CurrentPosition = 1;
	public bool IsHumanPlayer = true;


	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Updates the position.
	/// </summary>
	public void UpdatePosition(){

		// The label shows the current square number, then a punch-scale animation draws the eye to
		// the change.
		PlayerBadgeLabel.text = CurrentPosition.ToString();

		iTween.PunchScale(PlayerBadgeLabel.gameObject,iTween.Hash("x",0.35f,"y",0.35f,"time",0.35f));
	}
}
