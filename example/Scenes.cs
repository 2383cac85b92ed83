/*
 * Registers Load as the engine's level-load hook when the class is first used, so a level load
 * started by a script wipes every object at the end of that frame and rebuilds the matching scene
 * here. Each Build method creates objects under the names that scripts and tests look up, and
 * wires labels and panels into the Menu, PopUpManager, ReviveScreen and TextOverlay fields. Panels
 * made with Hidden stay out of reach of GameObject.Find until something shows them.
 */
using UnityEngine;
using DeadlyDungeon;

// Builds each scene in code, as its scene file would: the objects that the scripts look up or are handed.
public static class Scenes
{
	/// <summary>
	/// The static constructor runs before the first Build call, so the hook is set before any scene
	/// built through this class can load a level.
	/// </summary>
	static Scenes() { Engine.onLoad = Load; }
	
	// What the engine does when the scripts load a level.
	public static void Load()
	{
		// Level 1 is the menu, and the dungeon is level 2 or the name "dungeon 1". Any other
		// level, such as 3, builds nothing and leaves the scene empty after Engine.Clear.
		if(Application.loadedLevel == 1)
			BuildMenu();
		else if(Application.loadedLevel == 2 || Application.loadedLevelName == "dungeon 1")
			BuildDungeon();
	}
	
	/// <summary>
	/// An inactive object is skipped by GameObject.Find and by the frame loop's Awake, Start and
	/// OnGUI calls until SetActive(true).
	/// </summary>
	static GameObject Hidden(string name)
	{
		return new GameObject(name) { activeSelf = false };
	}
	
	static UILabel Label(string name)
	{
		return new GameObject(name).AddComponent<UILabel>();
	}
	
	public static Menu BuildMenu()
	{
		var obj = new GameObject("Menu");
		obj.AddComponent<AudioSource>();
		var menu = obj.AddComponent<Menu>();
		new GameObject("TapjoyAndroidManager").AddComponent<TapJoy>();
		menu.loadingUI = new GameObject("loading screen");
		menu.splash = new GameObject("splash");
		menu.panelMainMenu = new GameObject("main menu");
		menu.panelSelectChar = Hidden("character select");
		menu.panelSelectLevel = Hidden("level select");
		menu.panelSettings = new GameObject("settings");
		menu.panelAbout = new GameObject("about");
		menu.survivalLockedPanel = new GameObject("survival lock");
		menu.survivalLockedLabel = Label("survival lock label");
		menu.tournamentLockedPanel = new GameObject("tournament lock");
		menu.tournamentLockedLabel = Label("tournament lock label");
		menu.musicBtnTxt = Label("music label");
		menu.sfxBtnTxt = Label("sound label");
		menu.notificationTxt = Label("notifications label");
		menu.controlTxt = Label("control label");
		// The names run from "01level" to "09level", and paramInt holds 1 to 9. A test finds a
		// button by this name and sends it to Menu.LoadLevel.
		for(var i = 1; i <= Globals.LEVELS_TOTAL; i++)
			new GameObject("0" + i + "level").AddComponent<UIButtonState>().paramInt = i;
		var popUp = new GameObject("PopUpManager").AddComponent<PopUpManager>();
		popUp.panel = Hidden("popup");
		popUp.title = Label("popup title");
		popUp.text = Label("popup text");
		return menu;
	}
	
	public static MenuEnd BuildEnd()
	{
		var obj = new GameObject("MenuEnd");
		obj.AddComponent<AudioSource>();
		return obj.AddComponent<MenuEnd>();
	}
	
	public static void BuildDungeon()
	{
		new GameObject("_Main Camera").AddComponent<Globals>();
		// A cost of 5 gems is what the revive screen's cost label shows as "5".
		new GameObject("Player") { tag = "Player" }.AddComponent<PlayerController>().respawnCost.cost = 5;
		var revive = new GameObject("ReviveScreen").AddComponent<ReviveScreen>();
		revive.costLabel = Label("revive cost");
		revive.iap = new GameObject("IAP").AddComponent<IAP>();
		// This is the one product id the revive screen's IAP can be asked for.
		revive.iap.productsGemRegular = new[] { "gems_10" };
		var text = new GameObject("overlay text");
		text.AddComponent<UILabel>();
		text.AddComponent<UITweener>();
		new GameObject("TextOverlay").AddComponent<TextOverlay>().mainText = text;
	}
}
