namespace ETModel
{
	/// <summary>
	/// Notices a player's session gets before the server closes it.
	/// </summary>
	public enum ELoginMessageId : ushort
	{
		LoginKickout = MSGID.MSG_PLAYER_KICKOUT,
		LoginReplace = MSGID.MSG_PLAYER_REPLACE,
	}
}
