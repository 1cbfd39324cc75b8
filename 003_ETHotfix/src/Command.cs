namespace ETHotfix
{
	/// <summary>
	/// The play-service command a proxy's role commands are registered under; each is the MSGID of
	/// that service command.
	/// </summary>
	public enum Command : ushort
	{
		Game = MessageOpcode.CMD_AREA_DEFAULT_SERVICE,
		Theme = MessageOpcode.CMD_AREA_THEME_SERVICE,
		GodFall = MessageOpcode.CMD_AREA_GODFALL_SERVICE,
		Train = MessageOpcode.CMD_AREA_TRAIN_SERVICE,
	}
}
