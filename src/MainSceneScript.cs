/*
 * Runs the main menu scene of a board game for one to four players. On load it collapses every
 * menu element to near-zero scale, slides two transition panels apart, and then pops the elements
 * back in with staggered iTween animations and sounds. The ...Press handlers, which nothing in
 * this class calls, pick the player count, open the help, rate and quit dialogs, toggle global
 * mute, and choose a standard or quick game. The isMenuHide flag, together with enabling and
 * disabling each tk2dButton, keeps taps off buttons that are shrinking or hidden. Starting a game
 * stores the count and mode on GameManager.Instance, fades this object's AudioSource, closes the
 * transition panels and loads GameScene one second later.
 */
using UnityEngine;
using ChartboostSDK;

public class MainSceneScript : MonoBehaviour {

	[SerializeField]
	private tk2dTextMesh PlayerSelectLabel;
	[SerializeField]
	private GameObject GameLogo;
	[SerializeField]
	private GameObject MuteOnButton;
	[SerializeField]
	private GameObject MuteOffButton;
	[SerializeField]
	private GameObject PlayButton;
	[SerializeField]
	private GameObject HelpButon;
	[SerializeField]
	private GameObject MoreButon;
	[SerializeField]
	private GameObject AddPlayerButton;
	[SerializeField]
	private GameObject RemovePlayerButton;
	[SerializeField]
	private GameObject PlayerSelectPanel;
	[SerializeField]
	private GameObject RateMeButton;
	[SerializeField]
	private GameObject RateMeDialog;
	[SerializeField]
	private GameObject QuitDialog;
	/// <summary>
	/// Only the quit flow touches this: ShowQuitMenu activates it under the quit dialog and
	/// CancelButtonPress deactivates it.
	/// </summary>
	[SerializeField]
	private GameObject CoverSprite;
	[SerializeField]
	private GameObject RedPlayerWelcomeBadge;
	[SerializeField]
	private GameObject BluePlayerWelcomeBadge;
	[SerializeField]
	private GameObject GreenPlayerWelcomeBadge;
	[SerializeField]
	private GameObject YellowPlayerWelcomeBadge;
	/// <summary>
	/// These panels are moved to y 8 and -8 to uncover the screen, and back to y 0 to cover it
	/// before the scene changes.
	/// </summary>
	[SerializeField]
	private GameObject TopTransitionPanel;
	[SerializeField]
	private GameObject BottomTransitionPanel;
	/// <summary>
	/// The four strikes sit at y -7 while the main menu is up and rise to y 6 when help or the rate
	/// dialog opens.
	/// </summary>
	[SerializeField]
	private GameObject RedStrike;
	[SerializeField]
	private GameObject BlueStrike;
	[SerializeField]
	private GameObject GreenStrike;
	[SerializeField]
	private GameObject YellowStrike;
	[SerializeField]
	private GameObject PlayersLabel;	
	[SerializeField]
	private GameObject HelpPanel;
	[SerializeField]
	private GameObject StandartPanel;
	[SerializeField]
	private GameObject StandartButton;
	[SerializeField]
	private tk2dTextMesh StandartPanelLabel;
	
	[SerializeField]
	private GameObject QuickPanel;
	[SerializeField]
	private GameObject QuickButton;
	
	[SerializeField]
	private AudioClip WindowApearSFX;
	[SerializeField]
	private AudioClip BubbleSFX;	
	[SerializeField]
	private AudioClip WindowSlideSFX;


	/// <summary>
	/// This is true from HideButtonsAndStuff until AnimateMainScreen runs again. The Play, Help and
	/// Rate Me handlers return early while it is set, so a second tap during a transition does
	/// nothing.
	/// </summary>
	private bool isMenuHide = false;
	/// <summary>
	/// The add and remove handlers keep this between 1 and 4, and ReadyToPlay copies it to
	/// GameManager.Instance.
	/// </summary>
	private int PlayersCount = 1;
	/// <summary>
	/// Update lowers the music volume by deltaTime / (this + 1) per frame. With 2 that is one third
	/// per second, so from 1.0 the volume reaches the 0.05 floor after about 2.85 s.
	/// </summary>
	private int approxSecondsToFade = 2;
	/// <summary>
	/// Only ReadyToPlay sets this, and nothing in this class clears it.
	/// </summary>
	private bool isFadeOut = false;

	// Use this for initialization
	void Start () {
	
		// An unset key does not equal "true", so the first launch takes the else branch and stores
		// the flag. Every later launch shows a Chartboost interstitial at the home screen
		// location.
		if(PlayerPrefs.GetString("isSecondStart") == "true"){
			//Show Chartboost
			Chartboost.showInterstitial(CBLocation.HomeScreen);
		}else{
			Debug.Log("Start game for the first time: don't show interstitial");
			PlayerPrefs.SetString("isSecondStart","true");
		}

		// Caps rendering at 60 frames per second and stops the screen from dimming while the menu
		// is open.
		Application.targetFrameRate = 60;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// The mode defaults to standard each time the menu loads; only QuickGameButtonPress sets
		// it to true.
		GameManager.Instance.IsQuickGame = false;

		PlayersLabel.GetComponent<tk2dTextMesh>().text = "players "+PlayersCount;
		// Scaling to 0.001 instead of deactivating keeps these objects active but invisible, so
		// iTween ScaleTo can later grow them to 1 from a collapsed state.
		BluePlayerWelcomeBadge.transform.localScale = new Vector2(0.001f,0.001f);
		GreenPlayerWelcomeBadge.transform.localScale = new Vector2(0.001f,0.001f);
		YellowPlayerWelcomeBadge.transform.localScale = new Vector2(0.001f,0.001f);
		HelpPanel.transform.localScale = new Vector2(0.001f,0.001f);
		StandartPanel.transform.localScale = new Vector2(0.001f,0.001f);
		QuickPanel.transform.localScale = new Vector2(0.001f,0.001f);
		RateMeButton.transform.localScale = new Vector2(0.001f,0.001f);
		RateMeDialog.transform.localScale = new Vector2(0.001f,0.001f);;

		// Only a volume of exactly 1 counts as sound on. The mute handlers only ever set 0 or 1,
		// and any other value shows the muted button.
		if(AudioListener.volume == 1){
			MuteOnButton.SetActive(true);
			MuteOffButton.SetActive(false);

		}else{
			MuteOnButton.SetActive(false);
			MuteOffButton.SetActive(true);

		}

		// The count starts at 1, so nobody can be removed yet. The remove button is dimmed to half
		// alpha and its tk2dButton disabled until a player is added.
		RemovePlayerButton.GetComponent<tk2dSprite>().color = new Color(1,1,1,0.5f);
		RemovePlayerButton.GetComponent<tk2dButton>().enabled = false;
		GameLogo.transform.localScale = new Vector2(0.001f,0.001f);
		PlayButton.transform.localScale = new Vector2(0.001f,0.001f);
		HelpButon.transform.localScale = new Vector2(0.001f,0.001f);
		PlayerSelectPanel.transform.localScale = new Vector2(0.001f,0.001f);
		MoreButon.transform.localScale = new Vector2(0.001f,0.001f);
		AddPlayerButton.transform.localScale = new Vector2(0.001f,0.001f);
		RemovePlayerButton.transform.localScale = new Vector2(0.001f,0.001f);
		RedPlayerWelcomeBadge.transform.localScale = new Vector2(0.001f,0.001f);

		// Only the mute button matching the current volume is collapsed here; AnimateMainScreen
		// collapses it again before growing it.
		if(AudioListener.volume == 1){

			MuteOnButton.transform.localScale = new Vector2(0.001f,0.001f);

		}else{

			MuteOffButton.transform.localScale = new Vector2(0.001f,0.001f);

		}

		// Waits 1.5 s before opening the transition panels, so the collapsed menu appears only
		// through the entrance animation.
		Invoke("EnterTransition",1.5f);


	}
	
	// Update is called once per frame
	void Update () {
		// Escape, which Unity also reports for the Android back key, opens the quit dialog, except
		// while the standard/quick choice panel is active.
		if(Input.GetKeyDown(KeyCode.Escape)){

			if(!QuickPanel.activeSelf){
				ShowQuitMenu();
			}

		}

		// Fades the menu music once a game has been chosen, and stops subtracting when the volume
		// is at or below 0.05.
		if(isFadeOut){
			if(GetComponent<AudioSource>().volume > 0.05f){
				GetComponent<AudioSource>().volume -= Time.deltaTime/(approxSecondsToFade+1);
			}


		}

	}


	//------------------------------------- Enter animation --------------------------------------

	private void EnterTransition() {
	
		// The cover panels move apart over 0.25 s. AnimateMainScreen is scheduled at 0.35 s, so
		// elements start popping in only after the panels have cleared.
		iTween.MoveTo(TopTransitionPanel,iTween.Hash("y",8,"time",0.25f,"easetype",iTween.EaseType.easeInSine));
		iTween.MoveTo(BottomTransitionPanel,iTween.Hash("y",-8,"time",0.25f,"easetype",iTween.EaseType.easeInSine));
		Invoke("AnimateMainScreen",0.35f);
		GetComponent<AudioSource>().PlayOneShot(WindowSlideSFX);


	}

	/// <summary>
	/// This is shared by the first entrance and by every dialog close. It clears isMenuHide and
	/// re-enables the four main tk2dButtons that HideButtonsAndStuff disabled, then replays the
	/// pop-in.
	/// </summary>
	private void AnimateMainScreen(){
	
		isMenuHide = false;

		PlayButton.GetComponent<tk2dButton>().enabled = true;
		MoreButon.GetComponent<tk2dButton>().enabled = true;
		HelpButon.GetComponent<tk2dButton>().enabled = true;
		RateMeButton.GetComponent<tk2dButton>().enabled = true;
		
		// The strikes drop to y -7 one after another, 0.1 s apart (0.25, 0.35, 0.45, 0.55 s), with
		// easeOutBack overshoot.
		iTween.MoveTo(GreenStrike,iTween.Hash("y",-7f,"delay",0.25f,"time",0.35f,"easetype",iTween.EaseType.easeOutBack));
		iTween.MoveTo(BlueStrike,iTween.Hash("y",-7f,"delay",0.35f,"time",0.35f,"easetype",iTween.EaseType.easeOutBack));
		iTween.MoveTo(RedStrike,iTween.Hash("y",-7f,"delay",0.45f,"time",0.35f,"easetype",iTween.EaseType.easeOutBack));
		iTween.MoveTo(YellowStrike,iTween.Hash("y",-7f,"delay",0.55f,"time",0.35f,"easetype",iTween.EaseType.easeOutBack));

		iTween.ScaleTo(GameLogo,iTween.Hash("scale",new Vector3(1f,1f,1f),"delay",0.55f,"time",0.25f,"easetype",iTween.EaseType.easeOutBack));
		// Each bubble sound is scheduled by Invoke to land near the start of a pop-in. The delays
		// are matched by hand to the iTween delays around them, so change them together.
		Invoke("PlayBubbleSFX",0.5f);
		
		iTween.ScaleTo(PlayButton,iTween.Hash("scale",new Vector3(1f,1f,1f),"delay",1f,"time",0.25f,"easetype",iTween.EaseType.easeOutElastic));
		Invoke("PlayBubbleSFX",0.75f);

		iTween.ScaleTo(MoreButon,iTween.Hash("scale",new Vector3(1f,1f,1f),"delay",0.95f,"time",0.25f,"easetype",iTween.EaseType.easeOutElastic));
		Invoke("PlayBubbleSFX",0.95f);

		iTween.ScaleTo(HelpButon,iTween.Hash("scale",new Vector3(1f,1f,1f),"delay",1f,"time",0.25f,"easetype",iTween.EaseType.easeOutElastic));
		Invoke("PlayBubbleSFX",1f);

		iTween.ScaleTo(PlayerSelectPanel,iTween.Hash("scale",new Vector3(1f,1f,1f),"delay",1f,"time",0.15f,"easetype",iTween.EaseType.linear));

		iTween.ScaleTo(AddPlayerButton,iTween.Hash("scale",new Vector3(1f,1f,1f),"delay",1.25f,"time",0.25f,"easetype",iTween.EaseType.easeOutBack));
		Invoke("PlayBubbleSFX",1.25f);

		iTween.ScaleTo(RemovePlayerButton,iTween.Hash("scale",new Vector3(1f,1f,1f),"delay",1.25f,"time",0.25f,"easetype",iTween.EaseType.easeOutBack));
		iTween.ScaleTo(RedPlayerWelcomeBadge,iTween.Hash("scale",new Vector3(1f,1f,1f),"delay",1.25f,"time",0.25f,"easetype",iTween.EaseType.easeOutBack));

		// The rate button grows only until OkRateMePress stores the rated flag; after that it
		// stays at its collapsed 0.001 scale.
		if(PlayerPrefs.GetString("isGameRate") != "true"){
			iTween.ScaleTo(RateMeButton,iTween.Hash("scale",new Vector3(1f,1f,1f),"delay",1f,"time",0.25f,"easetype",iTween.EaseType.easeOutBack));
		
		}

		// Red is always grown, and the others follow the order AddPlayerButtonPress adds them in:
		// 2 shows blue, 3 adds yellow, 4 adds green. For example, closing help with three players
		// regrows red, blue and yellow.
		if(PlayersCount == 2){

			iTween.ScaleTo(BluePlayerWelcomeBadge,iTween.Hash("scale",new Vector3(1f,1f,1f),"delay",1.15f,"time",0.25f,"easetype",iTween.EaseType.easeOutBack));

		}
		
		if(PlayersCount == 3){

			iTween.ScaleTo(BluePlayerWelcomeBadge,iTween.Hash("scale",new Vector3(1f,1f,1f),"delay",1.15f,"time",0.25f,"easetype",iTween.EaseType.easeOutBack));
			iTween.ScaleTo(YellowPlayerWelcomeBadge,iTween.Hash("scale",new Vector3(1f,1f,1f),"delay",1.15f,"time",0.25f,"easetype",iTween.EaseType.easeOutBack));

		}
		
		if(PlayersCount == 4){

			iTween.ScaleTo(BluePlayerWelcomeBadge,iTween.Hash("scale",new Vector3(1f,1f,1f),"delay",1.15f,"time",0.25f,"easetype",iTween.EaseType.easeOutBack));
			iTween.ScaleTo(YellowPlayerWelcomeBadge,iTween.Hash("scale",new Vector3(1f,1f,1f),"delay",1.15f,"time",0.25f,"easetype",iTween.EaseType.easeOutBack));
			iTween.ScaleTo(GreenPlayerWelcomeBadge,iTween.Hash("scale",new Vector3(1f,1f,1f),"delay",1.15f,"time",0.25f,"easetype",iTween.EaseType.easeOutBack));

			Invoke("PlayBubbleSFX",1.25f);

		}

		// The visible mute button is reset to 0.001 first, so it always grows from collapsed
		// whatever scale HideButtonsAndStuff left it at.
		if(AudioListener.volume == 1){

			MuteOnButton.transform.localScale = new Vector2(0.001f,0.001f);
			iTween.ScaleTo(MuteOnButton,iTween.Hash("scale",new Vector3(1f,1f,1f),"delay",1f,"time",0.25f,"easetype",iTween.EaseType.easeOutElastic));

		}else{

			MuteOffButton.transform.localScale = new Vector2(0.001f,0.001f);
			iTween.ScaleTo(MuteOffButton,iTween.Hash("scale",new Vector3(1f,1f,1f),"delay",1f,"time",0.25f,"easetype",iTween.EaseType.easeOutElastic));

		}

	}

		
	

	private void PlayBubbleSFX(){
		GetComponent<AudioSource>().PlayOneShot(BubbleSFX);
	}


	/*-----------------------------------------------------------------------------------------*/

	/// <summary>
	/// GUI RECIVERS
	/// </summary>

	//---------------------------------- Main menu ------------------------------------------

	private void PlayButtonPress() {
		// Ignored while the menu is hidden, so repeated taps during a transition start nothing.
		if(isMenuHide) return;

		// Three or four players go straight to the game with the standard mode set in Start; only
		// one or two players get the standard/quick choice.
		if(PlayersCount > 2){

			ReadyToPlay();

		}else{ //Standart or Quick game select

			// With two players the standard option is labelled as a 2 vs 2 game. With one player
			// the label keeps its text from the scene.
			if(PlayersCount == 2){
				StandartPanelLabel.text = "STANDART\n( 2 vs 2 )";

			}

			HideButtonsAndStuff();

			// The panels are activated before scaling and grow from the 0.001 scale set in Start.
			StandartPanel.SetActive(true);
			QuickPanel.SetActive(true);

			iTween.ScaleTo(StandartPanel,iTween.Hash("scale",new Vector3(1f,1f,1f),"delay",0.5f,"time",0.15f,"easetype",iTween.EaseType.easeOutBack));
			iTween.ScaleTo(QuickPanel,iTween.Hash("scale",new Vector3(1f,1f,1f),"delay",0.5f,"time",0.15f,"easetype",iTween.EaseType.easeOutBack));
			Invoke("PlayBubbleSFX",0.5f);

			// The choice buttons are collapsed on every press, so they pop in at 0.6 s, just after
			// the panels start growing at 0.5 s.
			StandartButton.transform.localScale = new Vector2(0.001f,0.001f);
			QuickButton.transform.localScale = new Vector2(0.001f,0.001f);

			iTween.ScaleTo(StandartButton,iTween.Hash("scale",new Vector3(1f,1f,1f),"delay",0.6f,"time",0.25f,"easetype",iTween.EaseType.easeOutElastic));
			iTween.ScaleTo(QuickButton,iTween.Hash("scale",new Vector3(1f,1f,1f),"delay",0.6f,"time",0.25f,"easetype",iTween.EaseType.easeOutElastic));
		

			   
		}


	}

	
	//-- ON Quick Game Button
	private void QuickGameButtonPress() {
		// Both choice handlers collapse the buttons over 0.15 s and then the panels over the next
		// 0.15 s. They call ReadyToPlay at 0.45 s, after both shrinks have finished.
		GameManager.Instance.IsQuickGame = true;

		iTween.ScaleTo(StandartButton,iTween.Hash("scale",new Vector3(0.001f,0.001f,1f),"time",0.15f,"easetype",iTween.EaseType.easeInBack));
		iTween.ScaleTo(QuickButton,iTween.Hash("scale",new Vector3(0.001f,0.001f,1f),"time",0.15f,"easetype",iTween.EaseType.easeInBack));

		iTween.ScaleTo(StandartPanel,iTween.Hash("scale",new Vector3(0.001f,0.001f,1f),"delay",0.15f,"time",0.15f,"easetype",iTween.EaseType.easeInBack));
		iTween.ScaleTo(QuickPanel,iTween.Hash("scale",new Vector3(0.001f,0.001f,1f),"delay",0.15f,"time",0.15f,"easetype",iTween.EaseType.easeInBack));
		Invoke("ReadyToPlay",0.45f);
	}

	private void StandartGameButtonPress() {

		GameManager.Instance.IsQuickGame = false;

		iTween.ScaleTo(StandartButton,iTween.Hash("scale",new Vector3(0.001f,0.001f,1f),"time",0.15f,"easetype",iTween.EaseType.easeInBack));
		iTween.ScaleTo(QuickButton,iTween.Hash("scale",new Vector3(0.001f,0.001f,1f),"time",0.15f,"easetype",iTween.EaseType.easeInBack));

		iTween.ScaleTo(StandartPanel,iTween.Hash("scale",new Vector3(0.001f,0.001f,1f),"delay",0.15f,"time",0.15f,"easetype",iTween.EaseType.easeInBack));
		iTween.ScaleTo(QuickPanel,iTween.Hash("scale",new Vector3(0.001f,0.001f,1f),"delay",0.15f,"time",0.15f,"easetype",iTween.EaseType.easeInBack));
		Invoke("ReadyToPlay",0.45f);
	}

	/// <summary>
	/// Final step before leaving the menu, reached from PlayButtonPress directly or from either
	/// mode choice.
	/// </summary>
	private void ReadyToPlay(){

		isFadeOut = true;

		// This is the only place the chosen count leaves this class.
		GameManager.Instance.PlayersCount = PlayersCount;

		GetComponent<AudioSource>().PlayOneShot(WindowSlideSFX);

		// Both panels slide back to y 0, reversing EnterTransition, so the screen is covered
		// before LoadGameScene runs one second later.
		iTween.MoveTo(TopTransitionPanel,iTween.Hash("y",0,"time",0.25f,"easetype",iTween.EaseType.easeOutSine));
		iTween.MoveTo(BottomTransitionPanel,iTween.Hash("y",0,"time",0.25f,"easetype",iTween.EaseType.easeOutSine));


		Invoke("LoadGameScene",1f);

	}

	//-- Load Game Scene
	private void LoadGameScene() {
		// The scene is loaded by name, so a scene called GameScene must be in the build settings.
		Application.LoadLevel("GameScene");
	}

	//-- ON Add Player Button
	private void AddPlayerButtonPress() {

		// Adding a player always makes removal possible again, so the remove button is restored to
		// full alpha and enabled.
		RemovePlayerButton.GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
		RemovePlayerButton.GetComponent<tk2dButton>().enabled = true;

		GameObject nextBadge = RedPlayerWelcomeBadge;

		// Clamps the count at 4, so a press at 4 skips the increment and grows the green badge
		// again.
		if(PlayersCount < 4){
			PlayersCount++;

		}

		if(PlayersCount == 4){
		
			AddPlayerButton.GetComponent<tk2dSprite>().color = new Color(1,1,1,0.5f);
			AddPlayerButton.GetComponent<tk2dButton>().enabled = false;

		}

		PlayersLabel.GetComponent<tk2dTextMesh>().text = "players "+PlayersCount;
		

		// The badge is chosen by the new count: 1 to 2 grows blue, 2 to 3 yellow, and 3 to 4
		// green.
		switch(PlayersCount){
		case 1:
			nextBadge = RedPlayerWelcomeBadge;
			break;
		case 2:
			nextBadge = BluePlayerWelcomeBadge;
			break;
		case 3:
			nextBadge = YellowPlayerWelcomeBadge;
			break;
		case 4:
			nextBadge = GreenPlayerWelcomeBadge;
			break;
		}

	
		iTween.ScaleTo(nextBadge,iTween.Hash("scale",new Vector3(1f,1f,1f),"time",0.25f,"easetype",iTween.EaseType.easeOutBack));
		Invoke("PlayBubbleSFX",0.25f);
		
	}

	//-- ON Remove player Button
	private void RemovePlayerButtonPress() {
		
		AddPlayerButton.GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
		AddPlayerButton.GetComponent<tk2dButton>().enabled = true;

		// Keeps the count at 1 or more.
		if(PlayersCount > 1){
			PlayersCount--; 

		}

		if(PlayersCount == 1){
			
			RemovePlayerButton.GetComponent<tk2dSprite>().color = new Color(1,1,1,0.5f);		
			RemovePlayerButton.GetComponent<tk2dButton>().enabled = false;
			
		}

		PlayersLabel.GetComponent<tk2dTextMesh>().text = "players "+PlayersCount;

		GameObject nextBadge = RedPlayerWelcomeBadge;

		// Shrinks the badge of the count just left, keyed by the new count. For example, 2 to 1
		// shrinks blue, 3 to 2 yellow and 4 to 3 green, mirroring the add order.
		switch(PlayersCount){
		case 1:
			nextBadge = BluePlayerWelcomeBadge;
			break;
		case 2:
			nextBadge = YellowPlayerWelcomeBadge;
			break;
		case 3:
			nextBadge = GreenPlayerWelcomeBadge;
			break;
		case 4:
			nextBadge = RedPlayerWelcomeBadge;
			break;
		}

		iTween.ScaleTo(nextBadge,iTween.Hash("scale",new Vector3(0.001f,0.001f,1f),"time",0.25f,"easetype",iTween.EaseType.easeInBack));
		Invoke("PlayBubbleSFX",0.25f);
	
	}


	//-- HELP PRESS
	private void HelpButtonPress() {
		if(isMenuHide) return;

		HideButtonsAndStuff();

		// The strikes rise to y 6 with a 0.15 s stagger while the logo shrinks, clearing the area
		// for the help panel.
		iTween.MoveTo(GreenStrike,iTween.Hash("y",6f,"delay",0.15f,"time",0.35f,"easetype",iTween.EaseType.easeOutBack));
		iTween.MoveTo(BlueStrike,iTween.Hash("y",6f,"delay",0.3f,"time",0.35f,"easetype",iTween.EaseType.easeOutBack));
		iTween.MoveTo(RedStrike,iTween.Hash("y",6f,"delay",0.45f,"time",0.35f,"easetype",iTween.EaseType.easeOutBack));
		iTween.MoveTo(YellowStrike,iTween.Hash("y",6f,"delay",0.6f,"time",0.35f,"easetype",iTween.EaseType.easeOutBack));

		iTween.ScaleTo(GameLogo,iTween.Hash("scale",new Vector3(0.001f,0.001f,1f),"time",0.25f,"easetype",iTween.EaseType.easeInBack));

		// The help panel grows from 0.75 s to 1.0 s, and its sound is timed for 1.0 s.
		iTween.ScaleTo(HelpPanel,iTween.Hash("scale",new Vector3(1f,1f,1f),"delay",0.75f,"time",0.25f,"easetype",iTween.EaseType.easeOutBack));
		Invoke("PlayHelpPanelApearSFX",1f);
		
	}

	private void PlayHelpPanelApearSFX() {
		GetComponent<AudioSource>().PlayOneShot(WindowApearSFX);
	}
	
	//- Main buttons out
	private void HideButtonsAndStuff(){
		// Marks the menu hidden and disables the four main tk2dButtons so no taps land while they
		// shrink. AnimateMainScreen undoes both.
		isMenuHide = true;
		
		PlayButton.GetComponent<tk2dButton>().enabled = false;
		MoreButon.GetComponent<tk2dButton>().enabled = false;
		HelpButon.GetComponent<tk2dButton>().enabled = false;
		RateMeButton.GetComponent<tk2dButton>().enabled = false;

		iTween.ScaleTo(PlayButton,iTween.Hash("scale",new Vector3(0.001f,0.001f,1),"time",0.25f,"easetype",iTween.EaseType.easeInBack));
		iTween.ScaleTo(MoreButon,iTween.Hash("scale",new Vector3(0.001f,0.001f,1),"time",0.25f,"easetype",iTween.EaseType.easeInBack));
		iTween.ScaleTo(HelpButon,iTween.Hash("scale",new Vector3(0.001f,0.001f,1),"time",0.25f,"easetype",iTween.EaseType.easeInBack));
		iTween.ScaleTo(RateMeButton,iTween.Hash("scale",new Vector3(0.001f,0.001f,1),"time",0.25f,"easetype",iTween.EaseType.easeInBack));

		// Shrinks whichever mute button is visible, using the same exact-volume test as Start.
		if(AudioListener.volume == 1){
			iTween.ScaleTo(MuteOnButton,iTween.Hash("scale",new Vector3(0.001f,0.001f,1),"delay",0.15f,"time",0.25f,"easetype",iTween.EaseType.easeOutElastic));

		}else{
			iTween.ScaleTo(MuteOffButton,iTween.Hash("scale",new Vector3(0.001f,0.001f,1),"delay",0.15f,"time",0.25f,"easetype",iTween.EaseType.easeOutElastic));

		}

		iTween.ScaleTo(PlayerSelectPanel,iTween.Hash("scale",new Vector3(0.001f,0.001f,1),"time",0.25f,"easetype",iTween.EaseType.easeInBack));
		// All four badges shrink whatever the player count; AnimateMainScreen grows back only
		// those the count needs.
		iTween.ScaleTo(RedPlayerWelcomeBadge,iTween.Hash("scale",new Vector3(0.001f,0.001f,1),"time",0.25f,"easetype",iTween.EaseType.easeInBack));
		iTween.ScaleTo(BluePlayerWelcomeBadge,iTween.Hash("scale",new Vector3(0.001f,0.001f,1),"time",0.25f,"easetype",iTween.EaseType.easeInBack));
		iTween.ScaleTo(YellowPlayerWelcomeBadge,iTween.Hash("scale",new Vector3(0.001f,0.001f,1),"time",0.25f,"easetype",iTween.EaseType.easeInBack));
		iTween.ScaleTo(GreenPlayerWelcomeBadge,iTween.Hash("scale",new Vector3(0.001f,0.001f,1),"time",0.25f,"easetype",iTween.EaseType.easeInBack));


	}

	//-- MUTE OFF
	private void MuteOFFPress() {

		// Sound is turned back on by swapping the visible button and setting the global
		// AudioListener.volume, which also restores the menu music.
		MuteOnButton.SetActive(true);
		MuteOffButton.SetActive(false);
		AudioListener.volume = 1;
	}

	/// <summary>
	/// Mirror of MuteOFFPress: it shows the muted button and sets the global volume to 0.
	/// </summary>
	private void MuteONPress() {
		MuteOnButton.SetActive(false);
		MuteOffButton.SetActive(true);
		AudioListener.volume = 0;

	}

	//-- CloseHelp Button
	private void CloseHelpButtonPress() {

		// The help panel shrinks while AnimateMainScreen replays the entrance, returning the
		// strikes to y -7 and regrowing the buttons.
		iTween.ScaleTo(HelpPanel,iTween.Hash("scale",new Vector3(0.001f,0.001f,1f),"time",0.25f,"easetype",iTween.EaseType.easeInBack));
		AnimateMainScreen();

	}

	private void MoreButtonPress() {

		// There is no isMenuHide check here because HideButtonsAndStuff disables this button's
		// tk2dButton instead.
		Chartboost.showMoreApps(CBLocation.HomeScreen);
	}

	//-- Rate me Button Press
	private void RateMeButtonPress() {
		if(isMenuHide) return;
		
		HideButtonsAndStuff();

		iTween.MoveTo(GreenStrike,iTween.Hash("y",6f,"delay",0.15f,"time",0.35f,"easetype",iTween.EaseType.easeOutBack));
		iTween.MoveTo(BlueStrike,iTween.Hash("y",6f,"delay",0.3f,"time",0.35f,"easetype",iTween.EaseType.easeOutBack));
		iTween.MoveTo(RedStrike,iTween.Hash("y",6f,"delay",0.45f,"time",0.35f,"easetype",iTween.EaseType.easeOutBack));
		iTween.MoveTo(YellowStrike,iTween.Hash("y",6f,"delay",0.6f,"time",0.35f,"easetype",iTween.EaseType.easeOutBack));

		iTween.ScaleTo(GameLogo,iTween.Hash("scale",new Vector3(0.001f,0.001f,1f),"time",0.25f,"easetype",iTween.EaseType.easeInBack));

		// The dialog is activated and collapsed before growing, so it pops in at 0.6 s whatever
		// its previous state.
		RateMeDialog.SetActive(true);
		RateMeDialog.transform.localScale = new Vector2(0.001f,0.001f);
		
		iTween.ScaleTo(RateMeDialog,iTween.Hash("scale",new Vector3(1f,1f,1f),"delay",0.6f,"time",0.25f,"easetype",iTween.EaseType.easeOutBack));

	}

	//-- CancelRateMe
	private void CancelRateMePress() {

		iTween.ScaleTo(RateMeDialog,iTween.Hash("scale",new Vector3(0.001f,0.001f,1f),"time",0.25f,"easetype",iTween.EaseType.easeInBack));
		AnimateMainScreen();
		
	}

	//-- On Rate me pressed
	private void OkRateMePress() {
		// The rated flag persists in PlayerPrefs, so AnimateMainScreen stops showing the rate
		// button now and on later launches. The store listing opens afterwards.
		PlayerPrefs.SetString("isGameRate","true");

		iTween.ScaleTo(RateMeDialog,iTween.Hash("scale",new Vector3(0.001f,0.001f,1f),"time",0.25f,"easetype",iTween.EaseType.easeInBack));
		AnimateMainScreen();

		Application.OpenURL("market://details?id=com.example.snakesandladders");
	}

	/// <summary>
	/// Showing Quit menu when esc has beed pressed
	/// </summary>
	//-- Show Quit Menu
	private void ShowQuitMenu() {

		// All six menu buttons are disabled, including add and remove, while the quit dialog and
		// cover sprite are up.
		PlayButton.GetComponent<tk2dButton>().enabled = false;
		MoreButon.GetComponent<tk2dButton>().enabled = false;
		HelpButon.GetComponent<tk2dButton>().enabled = false;
		RateMeButton.GetComponent<tk2dButton>().enabled = false;
		AddPlayerButton.GetComponent<tk2dButton>().enabled = false;
		RemovePlayerButton.GetComponent<tk2dButton>().enabled = false;

		CoverSprite.SetActive(true);
		
		QuitDialog.SetActive(true);
		QuitDialog.transform.localScale = new Vector2(0.001f,0.001f);
		// Each Escape press resets the dialog to 0.001 and grows it again after 0.6 s.
		iTween.ScaleTo(QuitDialog,iTween.Hash("scale",new Vector3(1f,1f,1f),"delay",0.6f,"time",0.25f,"easetype",iTween.EaseType.easeOutBack));

	}

	private void CancelButtonPress() {

		PlayButton.GetComponent<tk2dButton>().enabled = true;
		MoreButon.GetComponent<tk2dButton>().enabled = true;
		HelpButon.GetComponent<tk2dButton>().enabled = true;
		RateMeButton.GetComponent<tk2dButton>().enabled = true;
		AddPlayerButton.GetComponent<tk2dButton>().enabled = true;
		RemovePlayerButton.GetComponent<tk2dButton>().enabled = true;
		
		CoverSprite.SetActive(false);
		
		// The dialog is collapsed at once instead of deactivated, so it stays active but invisible
		// until ShowQuitMenu grows it again.
		QuitDialog.transform.localScale = new Vector2(0.001f,0.001f);
	}
	
	private void OKButtonPress() {
		// Unity ignores this call when running in the editor.
		Application.Quit();
	}

}
