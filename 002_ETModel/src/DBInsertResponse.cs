namespace ETModel
{
	/// <summary>
	/// Sent once the document is in.
	/// </summary>
	[Message(30120)]
	public class DBInsertResponse : IResponse, IMessage
	{
		public int RpcId { get; set; }

		public int Error { get; set; }

		public string Message { get; set; }
	}
}
