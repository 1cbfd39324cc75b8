namespace ETHotfix
{
	/// <summary>
	/// Requests a game server sends to the zone cup server; each is the IMSGID of the zone
	/// handler.
	/// </summary>
	public enum G2Z_ZoneCup : ushort
	{
		Sync = IMSGID.MSG_G2CS_ZONECUP_SYNC_REMOTE,
		SupportCoin = IMSGID.CMD_G2CS_ZONECUP_VOTE,
		VoteList = IMSGID.CMD_G2CS_ZONECUP_VOTE_LIST,
		VoteMatch = IMSGID.CMD_G2CS_ZONECUP_VOTE_MATCH,
		LoadGroups = IMSGID.CMD_G2CS_ZONECUP_LOAD_GROUPS,
		LoadMatch = IMSGID.CMD_G2CS_ZONECUP_LOAD_MATCH,
		MyMatch = IMSGID.CMD_G2CS_ZONECUP_MY_MATCH,
		StarChallenge = IMSGID.CMD_G2CS_ZONECUP_UPDATE_TEAM,
		DanRank = IMSGID.CMD_G2CS_ZONECUP_DAN_RANK,
	}
}
