namespace ETModel
{
	/// <summary>
	/// The document found, as BSON.
	/// </summary>
	[Message(30102)]
	public class DBFindResponse : IResponse, IMessage
	{
		public int RpcId { get; set; }

		public int Error { get; set; }

		public string Message { get; set; }

		public byte[] Document { get; set; }
	}
}
