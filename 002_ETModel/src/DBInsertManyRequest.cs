namespace ETModel
{
	/// <summary>
	/// Inserts a BSON list of documents.
	/// </summary>
	[Message(30121)]
	public class DBInsertManyRequest : IRequest, IMessage
	{
		public int RpcId { get; set; }

		public string Database { get; set; }

		public string Collection { get; set; }

		public byte[] Documents { get; set; }
	}
}
