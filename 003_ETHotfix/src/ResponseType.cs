namespace ETHotfix
{
	/// <summary>
	/// What a player is sent besides a reply: the pop-up push messages (MSGID's show ids) and two
	/// extra message types. The extra message values are not fixed by any file: they take free
	/// numbers beside ExtraMessageType's.
	/// </summary>
	public static class ResponseType
	{
		public const ushort BeginConfirm = MSGID.MSG_SHOW_CONFIRM;
		public const ushort BeginOptionConfirm = MSGID.MSG_SHOW_OPTION;
		public const ushort Prompt = MSGID.MSG_SHOW_NOTICE;
		public const int StrengAttrUpdate = 26;
		public const int CollectInfoUpdate = 28;
	}
}
