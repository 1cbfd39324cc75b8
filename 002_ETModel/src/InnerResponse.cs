namespace ETModel
{
	/// <summary>
	/// Reply to an inner request: the result as DData bytes.
	/// </summary>
	[Message(30006)]
	public class InnerResponse : IResponse, IMessage
	{
		public int RpcId { get; set; }

		public int Error { get; set; }

		public string Message { get; set; }

		public byte[] Data { get; set; }
	}
}
