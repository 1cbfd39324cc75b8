namespace ETHotfix
{
	/// <summary>
	/// Requests a game-server proxy sends to its area service; each is the IMSGID the area handles.
	/// </summary>
	public enum AreaMsgCode : ushort
	{
		GODFALL_JOIN = IMSGID.G2AS_AREA_GODFALL_JOIN,
		LUCK_CODE_EXCHANGE = IMSGID.CMD_G2AS_AREA_LUCKY_CODE_EXCHANGE,
		LUCK_CODE_DISPLAY = IMSGID.CMD_G2AS_AREA_LUCKY_CODE_DISPLAY,
		LUCK_CODE_BOARD = IMSGID.CMD_G2AS_AREA_LUCKY_CODE_BOARD,
	}
}
