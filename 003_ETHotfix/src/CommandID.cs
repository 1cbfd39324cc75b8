namespace ETHotfix
{
	/// <summary>
	/// Client command ids of the unit commands; each is its MSGID entry.
	/// </summary>
	public static class CommandID
	{
		public const ushort CMD_SET_QUICK_UP_LIKE = MSGID.CMD_SET_QUICK_UP_LIKE;
		public const ushort CMD_UNIT_AWAKEN = MSGID.UNIT_AWAKEN;
		public const ushort CMD_UNIT_OTHERWORLD_DISLINK = MSGID.UNIT_OTHERWORLD_DISLINK;
		public const ushort CMD_UNIT_OTHERWORLD_LINK = MSGID.UNIT_OTHERWORLD_LINK;
		public const ushort CMD_UNIT_QUALITY = MSGID.UNIT_QUALITY;
		public const ushort CMD_UNIT_QUICK_QUALITY = MSGID.UNIT_QUICK_QUALITY;
		public const ushort CMD_UNIT_REBIRTH = MSGID.UNIT_REBIRTH;
		public const ushort CMD_UNIT_REPLACEMENT = MSGID.CMD_UNIT_REPLACEMENT;
		public const ushort CMD_UNIT_REPLACEMENT_SELECT = MSGID.CMD_UNIT_REPLACEMENT_SELECT;
		public const ushort CMD_UNIT_ROLLBACK = MSGID.UNIT_ROLLBACK;
	}
}
