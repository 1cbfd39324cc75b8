namespace ETModel
{
	/// <summary>
	/// Leave states a player's session is closed with (PlayerSession's STATE_LEAVE_LOGOUT and
	/// STATE_LEAVE_KICKOUT).
	/// </summary>
	public enum EDestoryReason
	{
		Logout = 5,
		Kickout = 6,
	}
}
