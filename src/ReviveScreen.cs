/*
 * Runs the revive prompt. Start caches the player's controller and the "_Main Camera" object and
 * shows the respawn cost. The revive button hides the screen and resumes the game only when Revive
 * succeeds; the die button ends the game.
 */
using UnityEngine;
using DeadlyDungeon;

[System.Serializable]
public class ReviveScreen : MonoBehaviour	
{		
	GameObject playerTarget;
	PlayerController playerCtrl;
	GameObject globalsTarget;
	
	public UILabel costLabel;
	
	public IAP iap;
	
	virtual public void Start()	
	{	
		playerTarget = GameObject.FindWithTag("Player");
		playerCtrl = playerTarget.GetComponent(typeof(PlayerController)) as PlayerController;	
		
		globalsTarget = GameObject.Find("_Main Camera");
		
		costLabel.text = playerCtrl.respawnCost.cost.ToString();
	}
	
	virtual public void ReviveButton()
	{
		if ( playerCtrl.Revive(playerCtrl.respawnCost)) {
			gameObject.SetActive(false);
			globalsTarget.SendMessage("ResumeGame");
		}
	}
	
	virtual public void DieButton()
	{
		Globals.LostGame();
		gameObject.SetActive(false);
	}
	
	virtual public void BuyButton()
	{
		iap.RequestProduct(iap.productsGemRegular[0]);
	}
	
	virtual public void Main()
	{
	}
}
