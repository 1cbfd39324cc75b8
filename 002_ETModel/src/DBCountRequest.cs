namespace ETModel
{
	/// <summary>
	/// Counts the documents that match the JSON filter.
	/// </summary>
	[Message(30105)]
	public class DBCountRequest : IRequest, IMessage
	{
		public int RpcId { get; set; }

		public string Database { get; set; }

		public string Collection { get; set; }

		public string FilterJson { get; set; }
	}
}
