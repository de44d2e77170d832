using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Runs in the first scene: keeps its object for the whole run, makes the AdMob banner that the match
/// shows and hides, then loads the main menu.
/// </summary>
public class FirstSceneScript : MonoBehaviour {

	private BannerView admobBanner;

	// Use this for initialization
	void Start () {

		DontDestroyOnLoad(gameObject);

		admobBanner = new BannerView();

		Application.LoadLevel("MainScene");
	}

	public void ShowAdmobBanner(){
		admobBanner.Show();
	}

	public void HideAdmobBanner(){
		admobBanner.Hide();
	}
}
