namespace ETModel
{
	/// <summary>
	/// Reply to a zone relay request: one dist's reply, or a map from dist to reply.
	/// </summary>
	[Message(30015)]
	public class ZoneRelayResponse : IResponse, IMessage
	{
		public int RpcId { get; set; }

		public int Error { get; set; }

		public string Message { get; set; }

		public byte[] Data { get; set; }
	}
}
