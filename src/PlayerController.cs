using UnityEngine;

namespace DeadlyDungeon
{
	[System.Serializable]
	public class Price
	{
		public int cost;
	}
	
	[System.Serializable]
	public class PlayerController : MonoBehaviour
	{
		public Price respawnCost = new Price();
		
		// Pays the price in gems; changes nothing when the stored gems don't cover it.
		virtual public bool Revive(Price price)
		{
			if(PlayerPrefs.GetInt("gems") < price.cost)
				return false;
			
			Profile.AddGem(-price.cost);
			return true;
		}
	}
}
