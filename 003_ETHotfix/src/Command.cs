namespace ETHotfix
{
	/// <summary>
	/// Categories of the play-service role commands: each is the MSGID of the role command that
	/// routes a service's commands to its proxy.
	/// </summary>
	public enum Command : ushort
	{
		Game = MessageOpcode.CMD_AREA_DEFAULT_SERVICE,
		Theme = MessageOpcode.CMD_AREA_THEME_SERVICE,
		GodFall = MessageOpcode.CMD_AREA_GODFALL_SERVICE,
	}
}
