namespace ETModel
{
	/// <summary>
	/// Asks the zone server to pass an inner message on to one dist.
	/// </summary>
	[Message(30010)]
	public class RelayMessage : IMessage
	{
		public int DistId { get; set; }

		public ushort MsgId { get; set; }

		public byte[] Data { get; set; }
	}
}
