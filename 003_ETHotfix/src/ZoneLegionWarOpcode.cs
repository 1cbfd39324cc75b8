namespace ETHotfix
{
	/// <summary>
	/// Inner command ids the zone legion war sends to the game servers; each is the IMSGID entry
	/// whose handler reads the same arguments.
	/// </summary>
	public static class ZoneLegionWarOpcode
	{
		public const ushort CS2G_ZONE_LEGIONWAR_MATCH_SYNC_DAY = IMSGID.CMD_CS2G_ZONE_LEGIONWAR_MATCH;
		public const ushort CS2G_ZONE_LEGIONWAR_ROBOT_POINT_SYNC = IMSGID.CMD_CS2G_ZONE_LEGIONWAR_MATCH_TEAM;
		public const ushort CS2G_ZONE_LEGIONWAR_BALANCE = IMSGID.CMD_CS2G_ZONE_LEGIONWAR_BALANCE;
		public const ushort CS2G_ZONE_LEGIONWAR_WEEKLY_BALANCE = IMSGID.CMD_CS2G_ZONE_LEGIONWAR_WEEK_BALANCE;
		public const ushort CS2G_ZONE_LEGIONWAR_RESET = IMSGID.MSG_CS2G_ZONE_LEGIONWAR_RESET;
		public const ushort CS2G_ZONE_LEGIONWAR_REFRESH_SCORE = IMSGID.MSG_CS2G_ZONE_LEGIONWAR_TEAM_SCORE;
		public const ushort CS2G_ZONE_LEGIONWAR_REFRESH_ROLE = IMSGID.CMD_CS2G_ZONE_LEGIONWAR_BATTLE_BALANCE;
		public const ushort CS2G_ZONE_LEGIONWAR_REFRESH_POINT = IMSGID.MSG_CS2G_ZONE_LEGIONWAR_BATTLE_DEFEND;
	}
}
