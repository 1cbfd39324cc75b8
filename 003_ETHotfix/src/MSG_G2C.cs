namespace ETHotfix
{
	/// <summary>
	/// Messages a game server pushes to its clients; each is the push id of MSGID.
	/// </summary>
	public static class MSG_G2C
	{
		public const ushort LOGIN = ETModel.MSGID.MSG_PLAYER_ENTER_WORLD;
		public const ushort PUSH = ETModel.MSGID.MSG_EXTRA_PUSH;
		public const ushort LOG = MSGID.MSG_PUSH_RECORD_VERSION;
		public const ushort LEGION_LOG_RECORD = MSGID.MSG_LEGION_RECORD_VERSION;
	}
}
