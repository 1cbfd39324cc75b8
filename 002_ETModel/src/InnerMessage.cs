namespace ETModel
{
	/// <summary>
	/// An inner command sent without waiting for a reply.
	/// </summary>
	[Message(30007)]
	public class InnerMessage : IMessage
	{
		public ushort MsgId { get; set; }

		public byte[] Data { get; set; }
	}
}
