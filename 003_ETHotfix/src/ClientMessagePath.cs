namespace ETHotfix
{
	/// <summary>
	/// Pushes sent to the client by their MSGID push id: the red-packet list is MSGID's red-packet
	/// push.
	/// </summary>
	public static class ClientMessagePath
	{
		public const ushort MSG_RED_PACKET_LIST = MSGID.MSG_PUSH_RED_PACKET;
	}
}
