namespace ETHotfix
{
	/// <summary>
	/// The friend pushes a role is sent, by MSGID's friend push ids: a new friend's figure is
	/// bound, the apply version and the chat version.
	/// </summary>
	public static class S2C
	{
		public const ushort FriendAdd = MSGID.MSG_FRIEND_BIND;
		public const ushort FriendVersion = MSGID.MSG_FRIEND_APPLY;
		public const ushort FriendChatVersion = MSGID.MSG_FRIEND_CHAT_VERSION;
	}
}
