using UnityEngine;

// A menu button that can be disabled; paramInt is its level's offset from scene 3.
[System.Serializable]
public class UIButtonState : MonoBehaviour
{
	public bool isEnabled;
	public int paramInt;
	
	virtual public void SetEnable(bool enable)
	{
		isEnabled = enable;
		Debug.Log(gameObject.name + (enable ? " enabled" : " disabled"));
	}
}
