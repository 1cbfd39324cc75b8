namespace ETHotfix
{
	/// <summary>
	/// Theme messages a game server sends to the zone (cross) server; each is the IMSGID the zone
	/// theme component handles.
	/// </summary>
	public static class ZoneActMessageType
	{
		public const ushort SyncBoss = IMSGID.MSG_G2CS_THEME_BOSS_SYNC_REMOTE;
		public const ushort AddDemage = IMSGID.CMD_G2CS_THEME_BOSS_SYNC_DAMAGE;
		/// <summary>
		/// Hands the zone the rank scores added at a void-clash balance ("adds": guid to score).
		/// </summary>
		public const ushort RallyMatchResetRunaway = IMSGID.CMD_G2CS_THEME_VOIDCLASH_SETOLD;
	}
}
