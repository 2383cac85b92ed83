/*
 * Settings are read straight from PlayerPrefs, so each read reflects the last SetInt, and an unset
 * key counts as on. Each button text joins the localized values of two keys with one space, for
 * example STR_MUSIC then STR_ON. SetMusic stores the flag and then starts or stops the source
 * passed to SetAudioSource, so that call must come first. ResumeGame clears the pause and restores
 * normal time.
 */
using UnityEngine;
using DeadlyDungeon;

// The game's settings and state, shared by every scene; the dungeon's "_Main Camera" carries it.
[System.Serializable]
public class Globals : MonoBehaviour
{
	public static int LEVELS_TOTAL = 9; // the level buttons' names, "01level" to "09level", allow at most 9
	public static string LEVELS_PREF_NAME = "level_unlocked_";
	public static string OPENFEINT_ACHIEVEMENTS_END_1 = "end_1";
	
	/// <summary>
	/// The game raises these flags. Only ResumeGame clears paused, and only LostGame sets lost.
	/// </summary>
	public static bool paused;
	public static bool lost;
	public static GAME_MODE gameMode;
	
	static AudioSource music;
	
	public static bool musicOn { get { return PlayerPrefs.GetInt("musicOn", 1) == 1; } }
	public static bool sfxOn { get { return PlayerPrefs.GetInt("sfxOn", 1) == 1; } }
	public static string musicBtnTxt { get { return OnOff("STR_MUSIC", musicOn); } }
	public static string sfxBtnTxt { get { return OnOff("STR_SFX", sfxOn); } }
	
	static string OnOff(string key, bool on)
	{
		return Localization.instance.Get(key) + " " + Localization.instance.Get(on ? "STR_ON" : "STR_OFF");
	}
	
	public static void SetAudioSource(AudioSource source)
	{
		music = source;
	}
	
	public static void SetMusic(bool on)
	{
		PlayerPrefs.SetInt("musicOn", on ? 1 : 0);
		if(on)
			music.Play();
		else
			music.Stop();
	}
	
	public static void SetSfx(bool on)
	{
		PlayerPrefs.SetInt("sfxOn", on ? 1 : 0);
	}
	
	public static void ShowLoading(GameObject ui, bool show)
	{
		ui.SetActiveRecursively(show);
	}
	
	public static void LostGame()
	{
		lost = true;
		Debug.Log("game lost");
	}
	
	virtual public void ResumeGame()
	{
		paused = false;
		Time.timeScale = 1;
		Debug.Log("game resumed");
	}
}
