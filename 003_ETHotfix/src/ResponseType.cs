namespace ETHotfix
{
	/// <summary>
	/// What a player is sent besides a reply: the pop-up push messages (MSGID's show ids) and the
	/// refresh messages of an equip's strengthen level and of the collect value (ExtMSGID's ids).
	/// </summary>
	public static class ResponseType
	{
		public const ushort BeginConfirm = MSGID.MSG_SHOW_CONFIRM;
		public const ushort BeginOptionConfirm = MSGID.MSG_SHOW_OPTION;
		public const ushort Prompt = MSGID.MSG_SHOW_NOTICE;
		public const int StrengAttrUpdate = ExtMSGID.RefreshEquipLevel;
		public const int CollectInfoUpdate = ExtMSGID.RefreshCollectValue;
	}
}
