/*
 * Drives the menu, end and dungeon scenes through the static Engine class, then checks logged
 * text, stored PlayerPrefs and which objects are active. The constructor sends console output to a
 * buffer that Count searches. It also resets objects, coroutines, prefs and cheats, since all of
 * them are static and would carry over between tests. Most tests build a scene and run a tenth of
 * a second so that Awake, Start and the first coroutine steps happen. They then send the messages
 * an NGUI button would.
 */
using System;
using System.IO;
using DeadlyDungeon;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on a fresh install, builds its scene as the game does, and reads what the player sees or what is stored.
public class JobTests
{
	/// <summary>
	/// This buffer collects every Debug.Log line. Count splits it on the text, so "a b a" split on
	/// "a" gives 3 pieces and a count of 2.
	/// </summary>
	StringWriter said = new StringWriter();

	public JobTests()
	{
		Console.SetOut(said);
		Engine.Clear();
		// DeleteAll leaves values non-null, so any PlayerPrefs.txt already on disk is never read
		// again in this run. The loader reads the file only while values is null.
		PlayerPrefs.DeleteAll();
		Constants.CHEATS_ON = false;
	}

	static T Get<T>(string name) where T : Component
	{
		// This throws when no active object has the name, because Find skips hidden objects.
		return (T)GameObject.Find(name).GetComponent(typeof(T));
	}

	static void Send(string name, string method, params object[] args)
	{
		GameObject.Find(name).SendMessage(method, args);
	}

	int Count(string text)
	{
		return said.ToString().Split(text).Length - 1;
	}

	static Menu StartMenu()
	{
		var menu = Scenes.BuildMenu();
		// 0.1 s of 0.02 s frames is enough for Awake and Start, but not for the menu's music,
		// which MusicStartsTwoTenthsOfASecondIn shows is still off at this point.
		Engine.Run(0.1f);
		return menu;
	}

	[Fact]
	public void StartShowsTheMenuOfAFreshInstall()
	{
		PlayerPrefs.SetInt(Globals.LEVELS_PREF_NAME + 1, 1);
		PlayerPrefs.SetInt(Globals.LEVELS_PREF_NAME + 8, 1);
		var menu = Scenes.BuildMenu();
		// Running 2.1 s lets the menu's timed steps finish before the checks.
		Engine.Run(2.1f);
		// Null means the object is inactive, since Find skips inactive objects.
		Assert.Null(GameObject.Find("loading screen"));
		Assert.Equal(1, PlayerPrefs.GetInt("interstitialChartBoost"));
		Assert.False(Get<UIButtonState>("01level").isEnabled);
		Assert.True(Get<UIButtonState>("02level").isEnabled);
		Assert.True(Get<UIButtonState>("09level").isEnabled);
		Assert.Equal("Music On", menu.musicBtnTxt.text);
		Assert.Equal("Sound On", menu.sfxBtnTxt.text);
		Assert.Equal("Notifications On", menu.notificationTxt.text);
		Assert.Equal("Control On", menu.controlTxt.text);
		Assert.Equal("6 stars", menu.survivalLockedLabel.text);
		Assert.True(menu.audio.isPlaying);
		Assert.Equal(1, Count("posted to facebook"));
	}

	[Fact]
	public void MusicStartsTwoTenthsOfASecondIn()
	{
		var menu = StartMenu();
		Assert.False(menu.audio.isPlaying);
		Engine.Run(0.2f);
		Assert.True(menu.audio.isPlaying);
	}

	[Fact]
	public void QuitClearsTheOnceARunPost()
	{
		Scenes.BuildMenu();
		Engine.Run(2.1f);
		// Clear drops objects and coroutines but keeps PlayerPrefs, so the second build sees what
		// the first one stored and posts nothing new. The count stays at 1.
		Engine.Clear();
		Scenes.BuildMenu();
		Engine.Run(2.1f);
		Assert.Equal(1, Count("posted to facebook"));
		Send("Menu", "Quit");
		Assert.Equal(1, Count("quit"));
		// Quit ran OnApplicationQuit on every behaviour and saved the prefs. The build after it
		// posts again, which makes 2.
		Engine.Clear();
		Scenes.BuildMenu();
		Engine.Run(2.1f);
		Assert.Equal(2, Count("posted to facebook"));
	}

	// SetControl's first press on a fresh install flips the label
	[Fact]
	public void SettingsFlipAndAreSaved()
	{
		var menu = StartMenu();
		Send("Menu", "Settings");
		Assert.NotNull(GameObject.Find("settings"));
		Send("Menu", "SetMusic");
		Send("Menu", "SetSFX");
		Send("Menu", "SetNotifications");
		Send("Menu", "SetControl");
		Assert.False(menu.audio.isPlaying);
		Assert.Equal("Music Off", menu.musicBtnTxt.text);
		Assert.Equal("Sound Off", menu.sfxBtnTxt.text);
		Assert.Equal("Notifications Off", menu.notificationTxt.text);
		Assert.Equal("Control Off", menu.controlTxt.text);
		var saved = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		// Deleting the file first proves that BackToMain itself writes the prefs file, and that no
		// earlier call did.
		File.Delete(saved);
		Send("Menu", "BackToMain");
		Assert.Null(GameObject.Find("settings"));
		Assert.Contains("musicOn=0", File.ReadAllText(saved));
	}

	// SelectFemale does nothing while locked, and a stored unlock lasts into the next start
	[Fact]
	public void NavigationOpensThePanels()
	{
		// With NewGame set, SelectMale opens level select. Without it, SelectMale goes straight to
		// the first dungeon, as ANewGameGoesStraightIntoTheFirstDungeon shows.
		PlayerPrefs.SetInt("NewGame", 1);
		StartMenu();
		Send("Menu", "Help");
		Assert.Null(GameObject.Find("main menu"));
		Send("Menu", "About");
		Assert.NotNull(GameObject.Find("about"));
		Send("Menu", "About");
		Assert.Null(GameObject.Find("about"));
		Send("Menu", "ChooseLevel");
		Assert.NotNull(GameObject.Find("character select"));
		Send("Menu", "SelectFemale");
		Assert.Null(GameObject.Find("level select"));
		Send("Menu", "SelectMale");
		Assert.NotNull(GameObject.Find("level select"));
		// Clear keeps the prefs, so the rebuilt menu sees the unlock set on the next line.
		Engine.Clear();
		PlayerPrefs.SetInt("female_unlocked", 1);
		StartMenu();
		Send("Menu", "SelectFemale");
		Assert.Equal(2, PlayerPrefs.GetInt("character"));
	}

	[Fact]
	public void ANewGameGoesStraightIntoTheFirstDungeon()
	{
		StartMenu();
		Send("Menu", "SelectMale");
		// The dungeon is loaded by name, so loadedLevelName carries it and loadedLevel is -1.
		Assert.Equal("dungeon 1", Application.loadedLevelName);
		Assert.Equal(3, PlayerPrefs.GetInt("MainScene"));
		Assert.Equal(4, PlayerPrefs.GetInt("NextLevel"));
	}

	// A disabled button loads nothing
	[Fact]
	public void AnEnabledLevelButtonLoadsItsLevel()
	{
		PlayerPrefs.SetInt(Globals.LEVELS_PREF_NAME + 1, 1);
		StartMenu();
		// The first test shows 01level disabled with this same pref set, so MainScene stays at its
		// unset 0.
		Send("Menu", "LoadLevel", GameObject.Find("01level"));
		Assert.Equal(0, PlayerPrefs.GetInt("MainScene"));
		Send("Menu", "LoadLevel", GameObject.Find("02level"));
		Assert.Equal(3, PlayerPrefs.GetInt("MainScene"));
		// NextLevel is scene 3 plus the button's paramInt: 3 + 2 = 5 here, just as 3 + 1 = 4 for
		// the first dungeon.
		Assert.Equal(5, PlayerPrefs.GetInt("NextLevel"));
		Assert.Equal(1, Count("banner removed"));
		// No frame has run since the load, so the menu objects still exist. The next frame would
		// clear them, and Scenes.Load would build the dungeon for level 2.
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void ContinueLoadsTheDungeonAfterTheLoadingScreen()
	{
		StartMenu();
		Send("Menu", "Continue");
		Assert.NotNull(GameObject.Find("loading screen"));
		Assert.Equal(GAME_MODE.DUNGEON, Globals.gameMode);
		Assert.Equal(Constants.GAME_MODE.DUNGEON, Constants.gameMode);
		// The load falls between 0.5 s and 0.7 s after Continue. The frame that makes it then
		// clears the scene and builds "dungeon 1" through Scenes.Load.
		Engine.Run(0.5f);
		Assert.Equal(0, Count("level loaded"));
		Engine.Run(0.2f);
		Assert.Equal(1, Count("level loaded: dungeon 1"));
	}

	[Fact]
	public void StarLockedModesStartOnlyWithTheirStarsOrCheats()
	{
		// Both modes unlock at 6 stars, as StarLocksTellTheStarsLeft shows, so 5 keeps them
		// locked.
		PlayerPrefs.SetInt("totalStars", 5);
		StartMenu();
		// The mode is set by hand so that any change made by Survival or Tournament would show.
		Globals.gameMode = GAME_MODE.DUNGEON;
		Send("Menu", "Survival");
		Send("Menu", "Tournament");
		Engine.Run(1);
		Assert.Equal(0, Count("level loaded"));
		Assert.Equal(GAME_MODE.DUNGEON, Globals.gameMode);
		Constants.CHEATS_ON = true;
		Send("Menu", "Survival");
		Assert.Equal(GAME_MODE.SURVIVAL, Globals.gameMode);
		Send("Menu", "Tournament");
		Assert.Equal(GAME_MODE.TOURNAMENT, Globals.gameMode);
	}

	[Fact]
	public void StarLocksTellTheStarsLeft()
	{
		var menu = StartMenu();
		// The field is set directly and UpdateButtons is called by hand, bypassing the stored
		// count. Each label shows 6 minus the stars: 6 − 4 = 2 stars and 6 − 5 = 1 star.
		menu.totalStars = 4;
		menu.UpdateButtons();
		Assert.Equal("2 stars", menu.tournamentLockedLabel.text);
		menu.totalStars = 5;
		menu.UpdateButtons();
		Assert.Equal("1 star", menu.survivalLockedLabel.text);
		menu.totalStars = 6;
		menu.UpdateButtons();
		Assert.Null(GameObject.Find("survival lock"));
		Assert.Null(GameObject.Find("tournament lock"));
	}

	[Fact]
	public void FacebookOpensThePageOrGrantsCheats()
	{
		StartMenu();
		Send("Menu", "Facebook");
		Assert.Equal(1, Count("opened " + Constants.FACEBOOK_PAGE));
		Constants.CHEATS_ON = true;
		Send("Menu", "Facebook");
		// The count is still 1, because with cheats on Facebook opens nothing and grants 10000
		// gold and 100 gems instead.
		Assert.Equal(1, Count("opened"));
		Assert.Equal(10000, PlayerPrefs.GetInt("gold"));
		Assert.Equal(100, PlayerPrefs.GetInt("gems"));
	}

	[Fact]
	public void OffersOpenAndFreeGoldIsAdded()
	{
		StartMenu();
		Send("Menu", "OfferWall");
		Send("Menu", "MoreGames");
		Assert.Equal(1, Count("offer wall shown"));
		Assert.Equal(1, Count("more games page shown"));
		// Engine.Invoke passes the boxed int as it is when the method takes an int, and converts
		// it with Convert.ChangeType otherwise.
		Send("Menu", "FreeGoldReceived", 50);
		Assert.Equal(50, PlayerPrefs.GetInt("gold"));
		Assert.Equal(Constants.TAPJOY_RECEIVEDPOINTS + 50, Get<UILabel>("popup text").text);
		Assert.NotNull(GameObject.Find("popup"));
	}

	// The menu that the end screen loads starts its music at once
	[Fact]
	public void EndScreenLeadsToTheMenuWithItsMusic()
	{
		var end = Scenes.BuildEnd();
		Engine.Run(0.1f);
		Assert.Equal(1, Count("achievement unlocked " + Globals.OPENFEINT_ACHIEVEMENTS_END_1));
		Assert.True(end.audio.isPlaying);
		// The end screen's OnGUI sees this click in the next frame. The level load it starts then
		// clears the scene, and Scenes.Load rebuilds the menu for level 1.
		GUI.clicked = "Main Menu";
		Engine.Run(0.1f);
		Assert.True(Get<Menu>("Menu").audio.isPlaying);
		Assert.Equal(0, PlayerPrefs.GetInt("LoadMenu"));
	}

	[Fact]
	public void RevivePaysAndResumes()
	{
		PlayerPrefs.SetInt("gems", 7);
		Scenes.BuildDungeon();
		Engine.Run(0.1f);
		// BuildDungeon set the respawn cost to 5.
		Assert.Equal("5", Get<UILabel>("revive cost").text);
		// The paused state is set by hand so that ResumeGame's reset can be seen.
		Globals.paused = true;
		Time.timeScale = 0;
		Send("ReviveScreen", "ReviveButton");
		// Revive pays the cost: 7 − 5 = 2 gems.
		Assert.Equal(2, PlayerPrefs.GetInt("gems"));
		Assert.Null(GameObject.Find("ReviveScreen"));
		Assert.False(Globals.paused);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void WithoutGemsReviveStaysOpenBuyGrantsNothingAndDieLoses()
	{
		// On a fresh install there are 0 gems, which is below the cost of 5, so Revive pays
		// nothing. The buy request then comes back unpaid.
		Scenes.BuildDungeon();
		Engine.Run(0.1f);
		Send("ReviveScreen", "ReviveButton");
		Send("ReviveScreen", "BuyButton");
		Assert.Equal(0, PlayerPrefs.GetInt("gems"));
		Assert.NotNull(GameObject.Find("ReviveScreen"));
		// The constructor does not reset lost, so it is cleared here.
		Globals.lost = false;
		Send("ReviveScreen", "DieButton");
		Assert.True(Globals.lost);
		Assert.Null(GameObject.Find("ReviveScreen"));
	}

	[Fact]
	public void TextShowsThenFadesUnlessStopped()
	{
		Scenes.BuildDungeon();
		Engine.Run(0.1f);
		var label = Get<UILabel>("overlay text");
		var tween = Get<UITweener>("overlay text");
		// With a duration of 1, the fade tween starts between 0.9 s and 1.1 s later, as the next
		// asserts pin down.
		Send("TextOverlay", "ShowText", "Hello", 1);
		Assert.Equal("Hello", label.text);
		Assert.Equal(1, label.color.a);
		Engine.Run(0.9f);
		Assert.False(tween.playing);
		Engine.Run(0.2f);
		Assert.True(tween.playing);
		Send("TextOverlay", "ShowText", "Again", 1);
		Send("TextOverlay", "StopText");
		// After 1.2 s the label is transparent and the tween, which was playing before, has
		// stopped. StopText therefore hides the text and also resets the tween.
		Engine.Run(1.2f);
		Assert.Equal(0, label.color.a);
		Assert.False(tween.playing);
	}
}
