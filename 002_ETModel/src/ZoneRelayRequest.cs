namespace ETModel
{
	/// <summary>
	/// An inner request for one dist of the zone, or with DistId 0 for all but Skip.
	/// </summary>
	[Message(30014)]
	public class ZoneRelayRequest : IRequest, IMessage
	{
		public int RpcId { get; set; }

		public int DistId { get; set; }

		public ushort MsgId { get; set; }

		public byte[] Data { get; set; }

		public int Skip { get; set; }
	}
}
