namespace ETModel
{
	/// <summary>
	/// Sent once the documents are in.
	/// </summary>
	[Message(30122)]
	public class DBInsertManyResponse : IResponse, IMessage
	{
		public int RpcId { get; set; }

		public int Error { get; set; }

		public string Message { get; set; }
	}
}
