namespace ETHotfix
{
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
