namespace ETModel
{
	/// <summary>
	/// Enter states a player's session is set to when it logs in (PlayerSession's
	/// STATE_ENTER_LOGIN, STATE_ENTER_RELOGIN and STATE_ENTER_REPLACE).
	/// </summary>
	public static class ELoginState
	{
		public const int Login_New = 1;
		public const int Login_Reconnect = 2;
		public const int Login_Relpace = 3;
	}
}
