/*
 * Drives the main menu scene. Start restores saved progress, audio and toggle settings from
 * PlayerPrefs, resets the static button metrics and enables the buttons of unlocked levels. Menu
 * buttons call the public handlers, which switch panels through ChangeState and record choices in
 * PlayerPrefs. A game launch takes one of two paths: store MainScene and NextLevel and load build
 * index 2, or set the game mode on both Globals and Constants and load "dungeon 1" after a short
 * loading display. The mode launchers are coroutines and run only when started with
 * StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using DeadlyDungeon;

[System.Serializable]
public class Menu : MonoBehaviour	
{	
	/// <summary>
	/// These layout metrics are static so that other screens, such as the end menu, can read them.
	/// Start reassigns every one because static values outlive a scene load.
	/// </summary>
	public static int MENU_MAIN_LEFT = 6;
	public static int MENU_MAIN_TOP = Screen.height - 50;
	public static int MENU_TOP = 70;
	public static int MENU_BACK_TOP = 250;
	public static int MENU_SPACE = 40;
	public static int MENU_BTN_SIZE = 151;
	public static int MENU_BTN_SIZE_SMALL = 100;
	
	public static int menuPos = MENU_TOP;
	public static int menuPosLeft = MENU_TOP;
	
	public bool loading;
	public GameObject loadingText;
	
	public MENU_STATE state;
	
	public int totalStars = 0;

	public GameObject mainMenuGrid;
	public GameObject playButton;

	public int survivalReqStars = 6;
	public GameObject survivalLockedPanel;
	public UILabel survivalLockedLabel;
	public GameObject tournamentButton;
	public int tournamentReqStars = 6;
	public GameObject tournamentLockedPanel;
	public UILabel tournamentLockedLabel;
	public GameObject sessionMButton;
	public GameObject skillzButton;
	
	/// <summary>
	/// Holds 1 when the female character is unlocked. SelectFemale does nothing for any other
	/// value.
	/// </summary>
	public int femaleUnlocked;
	
	public GUISkin mySkin;
	public GUISkin mySkinDisabled;
	public GUISkin mySkinBack;
	public GUISkin mySkinOpenFeint;
	
	public int score;
	public int gold;
	public GameObject unlockText;
	
	public GameObject warrior;
	public GameObject female;
	
	public float soundStartTime;
	
	public GameObject splash;
	public GameObject help;
	
	/// <summary>
	/// Has one entry per level up to Globals.LEVELS_TOTAL, true when that level's preference is
	/// nonzero.
	/// </summary>
	public bool[] levelsUnlocked;
	
	public GameObject panelSelectChar;
	public GameObject panelMainMenu;
	public GameObject panelSelectLevel;
	public GameObject panelSettings;
	public GameObject panelAbout;
	public GameObject panelHelp;
	
	public UILabel musicBtnTxt;
	public UILabel sfxBtnTxt;
	public UILabel notificationTxt;
	public UILabel controlTxt;
	public UILabel info;
	public UILabel femaleBtnTxt;
	
	public TapJoy tapJoy;
	
	public GameObject playPhone;
	
	public int MENU_CHAR_SELECT_OFFSETX = 100;
	
	
	public string FACEBOOK_POST_TEXT = "is slashing enemies in Deadly Dungeon for iPhone and iPod Touch!";
	
	public GameObject loadingUI;
	public GameObject loadingBackground;
	public GameObject loadingTextLabel;
	
	public UILabel debugLabel;
	
	virtual public void OfferWall()
	{
		Debug.Log("ShowOfferWall");
		tapJoy.ShowOfferWall();
	}
	
	virtual public void MoreGames()
	{
		PlayhavenPlugin.instance.MoreGames();
	}
	
	/// <summary>
	/// Adds the granted amount, saves the new total under "gold" and shows the received-points
	/// popup with the amount appended to its text.
	/// </summary>
	virtual public void FreeGoldReceived(int amount)
	{
		gold += amount;
		
		PlayerPrefs.SetInt("gold", gold);
		UpdateInfo();
		
		PopUpManager.GetInstance().Show(string.Empty, Constants.TAPJOY_RECEIVEDPOINTS + amount, PopUpManager.PopUpButtons.OK);
	}	
	
	virtual public void Start()	
	{
		Globals.ShowLoading( loadingUI, false ); // loading screen is ready
	
		if(GameObject.Find("TapjoyAndroidManager") != null)
			tapJoy = (TapJoy) GameObject.Find("TapjoyAndroidManager").GetComponent( typeof(TapJoy) );

		// Flips the stored interstitial flag between 0 and 1 on every menu start, so a missing
		// value (0) becomes 1, and then 0 on the next start.
		int interstitialChartBoost = PlayerPrefs.GetInt("interstitialChartBoost", 0);
		if(interstitialChartBoost == 1)
			interstitialChartBoost = 0;
		else
			interstitialChartBoost = 1;
		PlayerPrefs.SetInt("interstitialChartBoost", interstitialChartBoost);

	
		MENU_MAIN_TOP = Screen.height - 50;
		MENU_MAIN_LEFT = 6;
		MENU_TOP = 70;
		// Screens taller than 320 get doubled offsets: 500 instead of 250 for the back button and
		// 200 instead of 100 for character select.
		MENU_BACK_TOP = Screen.height > 320 ? 500 : 250;
		MENU_SPACE = 40;
		MENU_BTN_SIZE = 151;
		MENU_BTN_SIZE_SMALL = 100;
		
		menuPos = MENU_TOP;
		menuPosLeft = MENU_TOP;
		
		MENU_CHAR_SELECT_OFFSETX = Screen.height > 320 ? 200 : 100;
		
		loading = false;
		
		Globals.SetAudioSource( GetComponent( typeof(AudioSource) ) as AudioSource );
		Globals.SetSfx(Globals.sfxOn);
		
		// Writes the stored unlock back, 0 when missing, so an earlier unlock stays.
		PlayerPrefs.SetInt("female_unlocked", PlayerPrefs.GetInt("female_unlocked", 0));
		
		state = MENU_STATE.MAIN;
		
		panelAbout.SetActiveRecursively(false);
		panelSettings.SetActiveRecursively(false);
		
		femaleUnlocked = PlayerPrefs.GetInt("female_unlocked", 0);
		score = PlayerPrefs.GetInt("score", 0);
		gold = PlayerPrefs.GetInt("gold", 0);
		
		UpdateInfo();
		
		// totalStars is loaded before UpdateButtons, which decides the locked panels from it.
		totalStars = PlayerPrefs.GetInt("totalStars");
		
		UpdateButtons();
		
		Time.timeScale = 1;
		
		// soundStartTime is set before the music coroutine starts, and that coroutine waits until
		// 0.2 seconds after this point unless the "LoadMenu" flag is set.
		soundStartTime = Time.time + 0.2f;
		StartCoroutine(StartMusic() );
		
		levelsUnlocked = new bool[Globals.LEVELS_TOTAL];
		
		for(var i=0; i < Globals.LEVELS_TOTAL; i++) {
			levelsUnlocked[i] = PlayerPrefs.GetInt(Globals.LEVELS_PREF_NAME+i, 0) != 0;
			
			if(levelsUnlocked[i]) {
				// Level buttons are found by name, so for i = 0 the search is for "01level"; a
				// level whose object is not found is skipped.
				var obj = GameObject.Find("0"+(i+1) + "level");
				
				if(obj != null) {
					var buttonState = obj.GetComponentInChildren(typeof(UIButtonState)) as UIButtonState; 
					buttonState.SetEnable(true);
				}
			}
		}
			
		Globals.paused = false;
		Globals.lost = false;
		
		musicBtnTxt.text = Localization.instance.Get("STR_MUSIC") + " " + Localization.instance.Get(Globals.musicOn ? "STR_ON" : "STR_OFF");
		sfxBtnTxt.text = Localization.instance.Get("STR_SFX") + " " + Localization.instance.Get(Globals.sfxOn ? "STR_ON" : "STR_OFF");

		notificationTxt.text = Localization.instance.Get("STR_NOTIFICATIONS") + " " + 
			Localization.instance.Get(PlayerPrefs.GetInt("NOTIFICATIONS_ON", 1) == 1 ? "STR_ON" : "STR_OFF");

		// The control label is inverted: "CenterOnPress" 0, the default, reads as on and 1 reads
		// as off.
		controlTxt.text = Localization.instance.Get("STR_CONTROL") + " " + 
				Localization.instance.Get(PlayerPrefs.GetInt("CenterOnPress", 0) == 1 ? "STR_OFF" : "STR_ON");

		if(femaleUnlocked == 0){
			
		}
		
		StartCoroutine(FacebookPost() );
		

		if(Application.platform == RuntimePlatform.IPhonePlayer)	{
			
		}
	}
	
	
	virtual public void UpdateInfo()	
	{	
	}
	
	/// <summary>
	/// Posts two seconds after the menu starts and sets "post_facebook" so later menu visits skip
	/// the post. OnApplicationQuit clears the flag, so each run of the app posts again.
	/// </summary>
	virtual public IEnumerator FacebookPost()
	{
		yield return new WaitForSeconds(2.0f);
		if(PlayerPrefs.GetInt("post_facebook", 0) == 0) {
			OpenFeint.SendSocialNotification(FACEBOOK_POST_TEXT, "facebook");
			PlayerPrefs.SetInt("post_facebook", 1);
		}
	} 
	
	virtual public void  OnApplicationQuit()	{
		PlayerPrefs.SetInt("post_facebook", 0);
	}
		
	virtual public IEnumerator StartMusic()
	{
		// A "LoadMenu" value of 1, set by the end screen before it returns, skips the delay. The
		// flag is then reset so the next load waits again.
		if( PlayerPrefs.GetInt("LoadMenu", 0) == 0)
			while (Time.time < soundStartTime)
				yield return null;
		
		PlayerPrefs.SetInt("LoadMenu", 0);
		
		Globals.SetMusic(Globals.musicOn);
	}
	
	virtual public void  LoadLevel( GameObject obj)
	{
		var buttonState = obj.GetComponent( typeof(UIButtonState) ) as UIButtonState;
		
		// Disabled buttons are ignored. paramInt is offset by 3, so paramInt 1 gives MainScene 3
		// and NextLevel 4.
		if(buttonState.isEnabled)
			LoadLevel(3, 3+buttonState.paramInt);
	}
	
	virtual public void LoadLevel( int mainScene, int nextLevel ) 
	{
		loading = true;
		
		PlayerPrefs.SetInt("MainScene", mainScene);
		PlayerPrefs.SetInt("NextLevel", nextLevel);
		
		// The banner is removed only for scene values above 2, and only when a tapJoy component
		// was found in Start.
		if(mainScene > 2 && tapJoy != null)
			tapJoy.DestroyBanner();
		
		// The chosen scenes are passed through PlayerPrefs; the scene loaded here is always build
		// index 2.
		Application.LoadLevel(2);
	}
	
	virtual public void OnGUI()	
	{	
		GUI.skin = mySkin;
		
		if(!loading && state == MENU_STATE.MAIN) {
		}
	}
	
	virtual public void SelectMale()
	{
		// Character 1 is stored before the state change, which may load the dungeon straight away.
		PlayerPrefs.SetInt("character", 1);
		ChangeState(MENU_STATE.LEVEL_SELECT);
	}
	
	virtual public void SelectFemale()
	{
		if(femaleUnlocked == 1) {
			PlayerPrefs.SetInt("character", 2);
			ChangeState(MENU_STATE.LEVEL_SELECT);
		}		
	}
	
	virtual public void SetMusic()
	{
		Globals.SetMusic(!Globals.musicOn);
		
		musicBtnTxt.text = Globals.musicBtnTxt;
		sfxBtnTxt.text = Globals.sfxBtnTxt;
	}
	
	virtual public void SetSFX()
	{
		Globals.SetSfx(!Globals.sfxOn);
		
		sfxBtnTxt.text = Globals.sfxBtnTxt;
		musicBtnTxt.text = Globals.musicBtnTxt;
	}
	
	virtual public void SetNotifications()
	{
		// A missing preference counts as on (1), so the first press turns notifications off.
		int on = PlayerPrefs.GetInt("NOTIFICATIONS_ON", 1) == 1 ? 0 : 1;
		PlayerPrefs.SetInt("NOTIFICATIONS_ON", on);
		
		notificationTxt.text = Localization.instance.Get("STR_NOTIFICATIONS") + " " + Localization.instance.Get(on == 1 ? "STR_ON" : "STR_OFF");	
	}
	
	virtual public void SetControl()
	{
		int on = PlayerPrefs.GetInt("CenterOnPress", 0) == 1 ? 0 : 1;
		
		PlayerPrefs.SetInt("CenterOnPress", on);
		
		controlTxt.text = Localization.instance.Get("STR_CONTROL") + " " + Localization.instance.Get( on == 1 ? "STR_OFF" : "STR_ON");		
	
	}
	
	virtual public void BackToMain()
	{
		// Writes the preferences set by the settings toggles to storage before returning to the
		// main panels.
		PlayerPrefs.Save();
		ChangeState(MENU_STATE.MAIN);
	}
	
	virtual public void Quit()
	{
		Debug.Log("Quit");

		
		var startApp = GameObject.Find("StartApp");
		var internetConnected = Application.internetReachability != NetworkReachability.NotReachable;
		
		// In the free build, when a "StartApp" object exists and the network is reachable,
		// quitting is handed to that object by message. Every other case quits directly.
		if( !Constants.PAID_VERSION && startApp != null && internetConnected)
			startApp.SendMessage("StartAppQuit");
		else 	
			Application.Quit();
	}
	
	virtual public IEnumerator Continue()	
	{
		Globals.ShowLoading( loadingUI, true ); // yes, show loading
	
		Globals.gameMode = GAME_MODE.DUNGEON;
		Constants.gameMode = Constants.GAME_MODE.DUNGEON;
	
		yield return new WaitForSeconds(0.6f);
		Application.LoadLevel("dungeon 1");
	}
	
	virtual public IEnumerator Survival()	
	{
		// Reads the stored star total, not the totalStars field. Below survivalReqStars the
		// coroutine ends without loading anything, unless cheats are on.
		if( PlayerPrefs.GetInt("totalStars") < survivalReqStars && !Constants.CHEATS_ON) 
			yield break;
		
		Globals.ShowLoading( loadingUI, true ); // yes, show loading
		
		// The mode is written to both Globals.gameMode and Constants.gameMode. The 0.6 second wait
		// keeps the loading screen up before the scene loads.
		Globals.gameMode = GAME_MODE.SURVIVAL;
		Constants.gameMode = Constants.GAME_MODE.SURVIVAL;
		
		yield return new WaitForSeconds(0.6f);
		Application.LoadLevel("dungeon 1");
	}
	
	virtual public IEnumerator Tournament()	
	{
		if(PlayerPrefs.GetInt("totalStars") < tournamentReqStars && !Constants.CHEATS_ON)
			yield break;
		
		Globals.ShowLoading( loadingUI, true ); // yes, show loading
		
		Globals.gameMode = GAME_MODE.TOURNAMENT;
		Constants.gameMode = Constants.GAME_MODE.TOURNAMENT;
		

		yield return new WaitForSeconds(0.6f);
		Application.LoadLevel("dungeon 1");
	}
	
	
	virtual public IEnumerator CashTournament()	
	{
		if(PlayerPrefs.GetInt("totalStars") < tournamentReqStars && !Constants.CHEATS_ON)
			yield break;
		
		Globals.ShowLoading( loadingUI, true ); // yes, show loading
		
		Globals.gameMode = GAME_MODE.CASH_TOURNAMENT;
		Constants.gameMode = Constants.GAME_MODE.CASH_TOURNAMENT;
		

		yield return new WaitForSeconds(0.6f);
		Application.LoadLevel("dungeon 1");
	}
	

	virtual public void SessionMButton()
	{
	}
	
	virtual public void UpdateButtons()
	{
		var debug = false;
		
		// With survivalReqStars 6 and 5 stars, starsLeft is 1 and the singular string is
		// formatted. With 2 stars, starsLeft is 4 and the plural string is used.
		if(totalStars >= survivalReqStars || debug)
			survivalLockedPanel.SetActive(false);
		else {
			var starsLeft = survivalReqStars - totalStars;
			survivalLockedPanel.SetActive(true);
			survivalLockedLabel.text = string.Format( Localization.instance.Get(starsLeft != 1 ? "STR_LOCKED_STARS_SHORT" : "STR_LOCKED_STAR_SHORT" ), starsLeft);
			
		}
		
		// Without this flag the tournament panel and label are left untouched.
		if(!Constants.NEXTPEER_ENABLED) {
			return;
		}
		
		if(totalStars >= tournamentReqStars || debug) {
			tournamentLockedPanel.SetActive(false);
		} else {
			var starsLeft = tournamentReqStars - totalStars;
			
			
			tournamentLockedPanel.SetActive(true);
			tournamentLockedLabel.text = string.Format( Localization.instance.Get(starsLeft != 1 ? "STR_LOCKED_STARS_SHORT" : "STR_LOCKED_STAR_SHORT" ), starsLeft);
		}
	}
	
	virtual public void  ChooseLevel()
	{
		ChangeState(MENU_STATE.CHAR_SELECT);
	}
	
	virtual public void  Settings()
	{
		ChangeState(MENU_STATE.SETTINGS);
	}
	
	virtual public void  Help()
	{
		ChangeState(MENU_STATE.HELP);
	}
	
	virtual public void Facebook()
	{
		// With cheats on, the button grants 10000 gold and 100 gems instead of opening the page.
		if(Constants.CHEATS_ON) {
			Profile.AddGold(10000);
			Profile.AddGem(100);
		} else 
			Application.OpenURL(Constants.FACEBOOK_PAGE);
	}
	
	virtual public void About()
	{
		panelAbout.SetActiveRecursively(!panelAbout.activeSelf);
	}
	
	virtual public void ChangeState(MENU_STATE newState)
	{
		// state is assigned first, so it holds newState even when the LEVEL_SELECT case leaves the
		// scene.
		state = newState;

		switch(newState) {
			
			// Returning to main hides the about and settings panels, removes the banner and
			// refreshes the locked panels from totalStars.
			case MENU_STATE.MAIN:
				Debug.Log("main");
				panelAbout.SetActiveRecursively(false);
				panelSettings.SetActiveRecursively(false);
				
				panelMainMenu.SetActive(true);
				if(tapJoy != null)
				tapJoy.DestroyBanner();
				
				UpdateButtons();
				break;
				
			case MENU_STATE.LEVEL_SELECT:
			    // When "NewGame" is 0 the level panel is skipped: if no MainScene is stored, scene
			    // 3 and level 4 become the defaults, and then "dungeon 1" loads directly.
			    // Otherwise the character panel gives way to the level panel.
			    if(PlayerPrefs.GetInt("NewGame", 0) == 0) {
                    loading = true;
                    
                    if(PlayerPrefs.GetInt("MainScene", 0) == 0) {
                        PlayerPrefs.SetInt("MainScene", 3);
                        PlayerPrefs.SetInt("NextLevel", 3+1);
                    }
                    
                    if(tapJoy != null)
                        tapJoy.DestroyBanner();
                    
                    Application.LoadLevel("dungeon 1");
                } else {
				    panelSelectChar.SetActiveRecursively(false);
				    panelSelectLevel.SetActiveRecursively(true);
				}
				break;
				
			case MENU_STATE.CHAR_SELECT:
				panelMainMenu.SetActive(false);
				splash.SetActiveRecursively(false);
				panelSelectChar.SetActiveRecursively(true);
				break;
				
			case MENU_STATE.SETTINGS:
				panelSettings.SetActiveRecursively(true);
				break;
				
			case MENU_STATE.HELP:
				panelMainMenu.SetActive(false);
				splash.SetActiveRecursively(false);
				break;
				
			case MENU_STATE.ABOUT:
				panelAbout.SetActiveRecursively(true);
				break;
		}
	}
	
	virtual public void Main()
	{
	}
}
