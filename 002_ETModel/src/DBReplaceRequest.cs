namespace ETModel
{
	/// <summary>
	/// Replaces one document by a BSON one; the filter is JSON.
	/// </summary>
	[Message(30113)]
	public class DBReplaceRequest : IRequest, IMessage
	{
		public int RpcId { get; set; }

		public string Database { get; set; }

		public string Collection { get; set; }

		public string FilterJson { get; set; }

		public byte[] Document { get; set; }

		public bool IsUpsert { get; set; }
	}
}
