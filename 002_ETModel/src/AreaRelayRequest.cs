namespace ETModel
{
	/// <summary>
	/// An inner request the area server passes on: to one dist, or with DistId 0 to the listed
	/// Dists.
	/// </summary>
	[Message(30019)]
	public class AreaRelayRequest : IRequest, IMessage
	{
		public int RpcId { get; set; }

		public int DistId { get; set; }

		public ushort MsgId { get; set; }

		public byte[] Data { get; set; }

		public byte[] Dists { get; set; }
	}
}
