namespace ETHotfix
{
	/// <summary>
	/// Login server operations a game server asks for on a role's account; each is the IMSGID of
	/// the login server's handler.
	/// </summary>
	public static class InnerOperation
	{
		public const ushort LOGIN_AUTH_UNBIND_ROLE = IMSGID.CMD_G2L_UNBIND_ROLE;
		public const ushort LOGIN_AUTH_BIND_ACCOUNT = IMSGID.CMD_G2L_BIND_ROLE;
		public const ushort LOGIN_AUTH_BIND_TRANSFER = IMSGID.CMD_G2L_TRANSFER_ROLE;
	}
}
