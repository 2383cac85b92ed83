// Stand-ins for the ad, social and billing SDKs (TapJoy, PlayHaven, OpenFeint, in-app purchases):
// each prints what it was asked and does nothing more.
using UnityEngine;

public class TapJoy : Component
{
	public void ShowOfferWall() { Debug.Log("TapJoy: offer wall shown"); }
	public void DestroyBanner() { Debug.Log("TapJoy: banner removed"); }
}

public class PlayhavenPlugin
{
	public static PlayhavenPlugin instance = new PlayhavenPlugin();
	public void MoreGames() { Debug.Log("PlayHaven: more games page shown"); }
}

public static class OpenFeint
{
	public static void SendSocialNotification(string text, string network) { Debug.Log("OpenFeint: posted to " + network + ": " + text); }
	public static void UnlockAchievement(string id) { Debug.Log("OpenFeint: achievement unlocked " + id); }
}

// The billing stand-in: every purchase comes back unpaid and grants nothing.
public class IAP : Component
{
	public string[] productsGemRegular;
	public void RequestProduct(string product) { Debug.Log("IAP: " + product + " not paid"); }
}
