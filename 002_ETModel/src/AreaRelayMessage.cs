namespace ETModel
{
	/// <summary>
	/// An inner message the area server passes on: to one dist, or with DistId 0 to the listed
	/// Dists or, with none listed, to its whole group.
	/// </summary>
	[Message(30018)]
	public class AreaRelayMessage : IMessage
	{
		public int DistId { get; set; }

		public ushort MsgId { get; set; }

		public byte[] Data { get; set; }

		public byte[] Dists { get; set; }
	}
}
