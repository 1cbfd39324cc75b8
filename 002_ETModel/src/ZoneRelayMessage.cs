namespace ETModel
{
	/// <summary>
	/// An inner message for one dist of the zone, or with DistId 0 for all but Skip.
	/// </summary>
	[Message(30013)]
	public class ZoneRelayMessage : IMessage
	{
		public int DistId { get; set; }

		public ushort MsgId { get; set; }

		public byte[] Data { get; set; }

		public int Skip { get; set; }
	}
}
