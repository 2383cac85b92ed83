/*
 * Adds a signed amount to the stored gold or gems, which start from 0 when unset.
 */
using UnityEngine;

namespace DeadlyDungeon
{
	public static class Profile
	{
		public static void AddGold(int amount)
		{
			PlayerPrefs.SetInt("gold", PlayerPrefs.GetInt("gold") + amount);
		}
		
		public static void AddGem(int amount)
		{
			PlayerPrefs.SetInt("gems", PlayerPrefs.GetInt("gems") + amount);
		}
	}
}
