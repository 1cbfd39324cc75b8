namespace ETHotfix
{
	/// <summary>
	/// Bullet chat message ids: the client bullet push and the cross-server bullet post.
	/// </summary>
	public enum BulletChatOpCode : ushort
	{
		S2C_Chat = MSGID.MSG_PUSH_BULLET_CHAT_MESSAGE,
		C2S_Chat = IMSGID.MSG_G2G_CROSS_BULLET_CHAT,
	}
}
