namespace ETHotfix
{
	/// <summary>
	/// Chat message ids: the client chat push, the legion chat and the cross-server chat.
	/// </summary>
	public enum ChatOpCode : ushort
	{
		S2C_Chat = MSGID.MSG_PUSH_CHAT_MESSAGE,
		C2S_PartyChat = IMSGID.MSG_G2G_LEGION_CHAT,
		S2G_CrossChat = IMSGID.MSG_G2G_CROSS_CHAT,
	}
}
