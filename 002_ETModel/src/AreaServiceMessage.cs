namespace ETModel
{
	/// <summary>
	/// A message for one play service of the area server.
	/// </summary>
	[Message(30020)]
	public class AreaServiceMessage : IMessage
	{
		public int Service { get; set; }

		public ushort MsgId { get; set; }

		public byte[] Data { get; set; }
	}
}
