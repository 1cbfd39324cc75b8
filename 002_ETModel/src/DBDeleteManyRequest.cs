namespace ETModel
{
	/// <summary>
	/// Deletes the documents that match; the filter is JSON.
	/// </summary>
	[Message(30117)]
	public class DBDeleteManyRequest : IRequest, IMessage
	{
		public int RpcId { get; set; }

		public string Database { get; set; }

		public string Collection { get; set; }

		public string FilterJson { get; set; }
	}
}
