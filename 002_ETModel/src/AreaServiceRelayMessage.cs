namespace ETModel
{
	/// <summary>
	/// A play-service message the area server passes on to one dist of the service, or with DistId
	/// 0 to all but Skip.
	/// </summary>
	[Message(30022)]
	public class AreaServiceRelayMessage : IMessage
	{
		public int DistId { get; set; }

		public int Skip { get; set; }

		public int Service { get; set; }

		public ushort MsgId { get; set; }

		public byte[] Data { get; set; }
	}
}
