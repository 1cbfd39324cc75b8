namespace ETHotfix
{
	/// <summary>
	/// Client command ids of mail, market, maze and match team; each is its MSGID entry.
	/// </summary>
	public static class Command_Protocol
	{
		public const ushort CMD_MAIL_ATTACHEDALL = MSGID.MAIL_ATTACHEDALL;
		public const ushort CMD_MAIL_REFRESH = MSGID.MAIL_REFRESH;
		public const ushort CMD_MAIL_VERSION = MSGID.MAIL_VERSION;
		public const ushort CMD_MARKET_DRAW = MSGID.CMD_MARKET_DRAW;
		public const ushort CMD_MARKET_CHANGETOKEN = MSGID.CMD_MARKET_CHANGETOKEN;
		public const ushort CMD_MARKET_EXCHANGE = MSGID.CMD_MARKET_EXCHANGE;
		public const ushort CMD_MARKET_STARDRAW = MSGID.CMD_MARKET_STARDRAW;
		public const ushort CMD_MAZE_START = MSGID.CMD_MAZE_START;
		public const ushort CMD_MAZE_NULL_POINT = MSGID.CMD_MAZE_NULL_POINT;
		public const ushort CMD_MAZE_MATCHTEAM = MSGID.CMD_MAZE_MATCHTEAM;
		public const ushort CMD_MAZE_REWORD_POINT = MSGID.CMD_MAZE_REWORD_POINT;
		public const ushort CMD_MAZE_HOSPITAL_POINT = MSGID.CMD_MAZE_HOSPITAL_POINT;
		public const ushort CMD_MAZE_REVIVE = MSGID.CMD_MAZE_REVIVE;
		public const ushort CMD_MAZE_HOSPITAL_TO_POINT = MSGID.CMD_MAZE_HOSPITAL_TO_POINT;
		public const ushort CMD_MAZE_SHOP_ENTER_EXIT = MSGID.CMD_MAZE_SHOP_ENTER_EXIT;
		public const ushort CMD_MAZE_SHOP_BUY = MSGID.CMD_MAZE_SHOP_BUY;
		public const ushort CMD_MAZE_PUB_POINT = MSGID.CMD_MAZE_PUB_POINT;
		public const ushort CMD_MAZE_PUB_GET = MSGID.CMD_MAZE_PUB_GET;
		public const ushort CMD_MATCHTEAM_GET = MSGID.CMD_MATCHTEAM_GET;
		public const ushort CMD_MATCHTEAM_GETTEAM = MSGID.CMD_MATCHTEAM_GETTEAM;
		public const ushort CMD_MATCHTEAM_GETTEAMS = MSGID.CMD_MATCHTEAM_GETTEAMS;
	}
}
