namespace ETHotfix
{
	/// <summary>
	/// Client command ids of the tower; each is its MSGID entry.
	/// </summary>
	public static class TenJunOpcode
	{
		public const ushort CMD_TOWER_ACHIEVE = MSGID.TOWER_ACHIEVE;
		public const ushort CMD_TOWER_DAILY_REWARD = MSGID.TOWER_DAILY_REWARD;
		public const ushort CMD_TOWER_JUMP = MSGID.TOWER_JUMP;
	}
}
