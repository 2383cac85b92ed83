/*
 * Awake records the newest instance, and GetInstance returns it, or null before any PopUpManager
 * has woken. Show fills both labels and shows the panel, and OK hides it again.
 */
using UnityEngine;

namespace DeadlyDungeon
{
	// The scene's popup: a panel with a title and a text.
	[System.Serializable]
	public class PopUpManager : MonoBehaviour
	{
		public enum PopUpButtons { OK }
		
		static PopUpManager instance;
		
		public GameObject panel;
		public UILabel title;
		public UILabel text;
		
		public static PopUpManager GetInstance()
		{
			return instance;
		}
		
		virtual public void Awake()
		{
			instance = this;
		}
		
		virtual public void Show(string title, string text, PopUpButtons buttons)
		{
			this.title.text = title;
			this.text.text = text;
			panel.SetActive(true);
		}
		
		virtual public void OK()
		{
			panel.SetActive(false);
		}
	}
}
