namespace ETHotfix
{
	/// <summary>
	/// Inner command ids of the legion and zone calls; each is its IMSGID or MSGID entry.
	/// </summary>
	public static class OpCode
	{
		public const ushort CMD_G2G_LEGION_SEARCH = IMSGID.CMD_G2G_LEGION_SEARCH;
		public const ushort CMD_G2G_LEGION_VIEW = IMSGID.CMD_G2G_LEGION_VIEW;
		public const ushort CMD_G2G_LEGION_APPLY_JOIN = IMSGID.CMD_G2G_LEGION_APPLY_JOIN;
		public const ushort CMD_G2G_LEGION_AGREE_JOIN = IMSGID.CMD_G2G_LEGION_AGREE_JOIN;
		public const ushort CMD_G2G_LEGION_REJECT_JOIN = IMSGID.CMD_G2G_LEGION_REJECT_JOIN;
		public const ushort CMD_G2G_LEGION_KICKOUT = IMSGID.CMD_G2G_LEGION_KICKOUT;
		public const ushort CMD_G2G_LEGION_RENAME = IMSGID.CMD_G2G_LEGION_RENAME;
		public const ushort CMD_G2G_LEGION_SET_ICON = IMSGID.CMD_G2G_LEGION_SET_ICON;
		public const ushort CMD_G2G_LEGION_SET_POST = IMSGID.CMD_G2G_LEGION_SET_POST;
		public const ushort CMD_G2G_LEGION_TRANSFER = IMSGID.CMD_G2G_LEGION_TRANSFER;
		public const ushort CMD_G2G_LEGION_IMPEACH = IMSGID.CMD_G2G_LEGION_IMPEACH;
		public const ushort CMD_G2G_LEGION_SET_NOTICE = IMSGID.CMD_G2G_LEGION_SET_NOTICE;
		public const ushort CMD_G2G_LEGION_SEND_SLOGAN = IMSGID.CMD_G2G_LEGION_SEND_SLOGAN;
		public const ushort CMD_G2G_LEGION_SET_SETTINGS = IMSGID.CMD_G2G_LEGION_SET_SETTINGS;
		public const ushort CMD_G2G_LEGION_QUERY_RECORD = IMSGID.CMD_G2G_LEGION_QUERY_RECORD;
		public const ushort CMD_G2G_LEGION_DONATE = IMSGID.CMD_G2G_LEGION_DONATE;
		public const ushort CMD_G2G_LEGION_QUIT = IMSGID.CMD_G2G_LEGION_QUIT;
		public const ushort CMD_G2G_LEGION_BOSS_BALANCE = IMSGID.CMD_G2G_LEGION_BOSS_BALANCE;
		public const ushort CMD_G2G_LEGION_ADD_AID = IMSGID.CMD_G2G_LEGION_ADD_AID;
		public const ushort CMD_G2G_LEGION_AID_PROGRESS = IMSGID.CMD_G2G_LEGION_AID_PROGRESS;
		public const ushort CMD_G2G_LEGION_AID_REWARD = IMSGID.CMD_G2G_LEGION_AID_REWARD;
		public const ushort CMD_G2G_LEGION_WAR_GET_BOX = IMSGID.CMD_G2G_LEGION_WAR_GET_BOX;
		public const ushort CMD_G2G_ZONELEGIONCUP_SET_TEAM_LIST = IMSGID.CMD_G2G_ZONELEGIONCUP_SET_TEAM_LIST;
		public const ushort CMD_G2G_LEGION_REDPACKET_SEND = IMSGID.CMD_G2G_LEGION_REDPACKET_SEND;
		public const ushort CMD_G2G_LEGION_REDPACKET_GET = IMSGID.CMD_G2G_LEGION_REDPACKET_GET;
		public const ushort CMD_G2G_LEGION_DAILYSHOP_BARGAIN = IMSGID.CMD_G2G_LEGION_DAILYSHOP_BARGAIN;
		public const ushort TEAM_UPDATE_POWER = IMSGID.MSG_G2CS_UPDATE_PVP_POWER;
		public const ushort MAIL_DELETE = MSGID.MAIL_DELETE;
	}

	// Opcode shares this file: a file named Opcode.cs would differ from OpCode.cs only in case, and the
	// build takes such names as one file.
	/// <summary>
	/// Inner commands the game server sends to register robot and test accounts; each is the
	/// IMSGID of the receiving handler.
	/// </summary>
	public static class Opcode
	{
		public const ushort I2005_AccountCreate = IMSGID.CMD_G2A_GM_REGISTER;
		public const ushort I4002_AccountGuid = IMSGID.CMD_G2L_GM_REGISTER;
		public const ushort I4007_AccountNum = IMSGID.CMD_G2L_QUERY_REGISTERED;
	}
}
