namespace ETModel
{
	/// <summary>
	/// Reply to RelayRequest: the dist's reply bytes.
	/// </summary>
	[Message(30012)]
	public class RelayResponse : IResponse, IMessage
	{
		public int RpcId { get; set; }

		public int Error { get; set; }

		public string Message { get; set; }

		public byte[] Data { get; set; }
	}
}
