/*
 * Runs the end screen. Awake unlocks the end achievement and Start plays music according to the
 * saved setting. The Main Menu button sets "LoadMenu", which Menu.StartMusic reads to skip its
 * delay, and then loads build index 1.
 */
using UnityEngine;

[System.Serializable]
public class MenuEnd : MonoBehaviour	
{		
	public GUISkin mySkin;
	
	virtual public void Start()	
	{	
		Globals.SetAudioSource ( this.audio );
		Globals.SetMusic(Globals.musicOn);
	}
	
	virtual public void Awake()
	{
		OpenFeint.UnlockAchievement( Globals.OPENFEINT_ACHIEVEMENTS_END_1 );
	}
	
	virtual public void OnGUI()
	{
		GUI.skin = mySkin;
		
		if(GUI.Button( new Rect( (Screen.width - Menu.MENU_BTN_SIZE)/2, Menu.MENU_MAIN_TOP, Menu.MENU_BTN_SIZE, 37), "Main Menu" ))
		{
			PlayerPrefs.SetInt("LoadMenu", 1);
			Application.LoadLevel(1);
		}
	}
	
	virtual public void Main()
	{
	}
}
