namespace ETHotfix
{
	/// <summary>
	/// Inner commands sent by the admin and zone legion cup servers; each is the IMSGID of the
	/// receiving handler.
	/// </summary>
	public enum InnerCmd : ushort
	{
		Admin = IMSGID.CMD_M2A_ADMIN_OPER,
		ZoneLegionCupSyncRemote = IMSGID.MSG_CS2G_ZONELEGIONCUP_SYNC_REMOTE,
		ZoneLegionCupVoteCoin = IMSGID.CMD_CS2G_ZONELEGIONCUP_VOTE,
		ZoneLegionCupReset = IMSGID.MSG_CS2G_ZONELEGIONCUP_RESET,
		ZoneLegionCupLoadMemberTeam = IMSGID.CMD_CS2G_ZONELEGIONCUP_GET_TEAM_LIST,
		ZoneLegionCupFinishBalance = IMSGID.CMD_CS2G_ZONELEGIONCUP_SEASON_BALANCE,
	}
}
