using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on a fresh install, builds its scene as the game does and reads what the player sees.
public class MenuTests
{
	protected StringWriter said = new StringWriter();

	public MenuTests()
	{
		Console.SetOut(said);
		Engine.Clear();
		PlayerPrefs.DeleteAll();
	}

	protected static T Get<T>(string name) where T : Component
	{
		return (T)GameObject.Find(name).GetComponent(typeof(T));
	}

	[Fact]
	public void StartShowsTheMenuOfAFreshInstall()
	{
		PlayerPrefs.SetInt(Globals.LEVELS_PREF_NAME + 1, 1);
		var menu = Scenes.BuildMenu();
		Engine.Run(2.1f);
		Assert.Null(GameObject.Find("loading screen"));
		Assert.Equal(1, PlayerPrefs.GetInt("interstitialChartBoost"));
		Assert.False(Get<UIButtonState>("01level").isEnabled);
		Assert.True(Get<UIButtonState>("02level").isEnabled);
		Assert.Equal("Music On", menu.musicBtnTxt.text);
		Assert.Equal("Sound On", menu.sfxBtnTxt.text);
		Assert.Equal("Notifications On", menu.notificationTxt.text);
		Assert.Equal("Control On", menu.controlTxt.text);
		Assert.Equal("6 stars", menu.survivalLockedLabel.text);
		Assert.True(menu.audio.isPlaying);
		Assert.Contains("OpenFeint: posted to facebook", said.ToString());
	}
}
