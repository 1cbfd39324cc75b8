namespace ETModel
{
	/// <summary>
	/// The documents found, as BSON.
	/// </summary>
	[Message(30104)]
	public class DBFindManyResponse : IResponse, IMessage
	{
		public int RpcId { get; set; }

		public int Error { get; set; }

		public string Message { get; set; }

		public byte[] Documents { get; set; }
	}
}
