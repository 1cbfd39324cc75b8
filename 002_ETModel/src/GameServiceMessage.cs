namespace ETModel
{
	/// <summary>
	/// A message for one play service of a game server.
	/// </summary>
	[Message(30024)]
	public class GameServiceMessage : IMessage
	{
		public int Service { get; set; }

		public ushort MsgId { get; set; }

		public byte[] Data { get; set; }
	}
}
