using UnityEngine;
using System.Collections;

using DeadlyDungeon;

[System.Serializable]
public class TextOverlay : MonoBehaviour 
{
	public GameObject mainText;
	public UILabel mainLabel;

	public UITweener mainTweener;
	
	public Color colorEnabled = new Color(1, 1, 1, 1);
	public Color colorDisabled = new Color(1, 1, 1, 0);

	public bool wasInterrupted;
	int timesShown;
	
	virtual public void Awake()
	{
		mainLabel = mainText.GetComponent(typeof(UILabel)) as UILabel;
		mainTweener = mainText.GetComponent(typeof(UITweener)) as UITweener;
		
		// The label is hidden through an alpha of 0 rather than by deactivating it.
		mainLabel.color = colorDisabled;
	}
	
	virtual public IEnumerator ShowText( string text, float duration )
	{
		var shown = ++timesShown;
		mainLabel.text = text;
		mainLabel.color = colorEnabled;
		
		mainTweener.Reset();
		
		// Cleared before the wait so that a StopText call during the wait suppresses the fade
		// tween; a later ShowText clears it again, and only the latest call plays the fade.
		wasInterrupted = false;
		yield return new WaitForSeconds(duration);
		
		if(!wasInterrupted && shown == timesShown)
			mainTweener.Play(true);
	}
	
	virtual public void StopText()
	{
		mainLabel.color = colorDisabled;
		wasInterrupted = true;
	}
	
	virtual public void Main()
	{
	}
}
