namespace DeadlyDungeon
{
	public enum MENU_STATE { MAIN, LEVEL_SELECT, CHAR_SELECT, SETTINGS, HELP, ABOUT }
	public enum GAME_MODE { DUNGEON, SURVIVAL, TOURNAMENT, CASH_TOURNAMENT }
	
	// Static fields, not const, so that a test can switch cheats on.
	public static class Constants
	{
		public static bool PAID_VERSION = false; // the free version: offer wall, banners, StartApp
		public static bool CHEATS_ON = false;
		public static bool NEXTPEER_ENABLED = true;
		public static string FACEBOOK_PAGE = "https://www.facebook.com/";
		public static string TAPJOY_RECEIVEDPOINTS = "Free gold received: ";
		
		public enum GAME_MODE { DUNGEON, SURVIVAL, TOURNAMENT, CASH_TOURNAMENT }
		public static GAME_MODE gameMode;
	}
}
