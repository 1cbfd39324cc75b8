namespace ETModel
{
	/// <summary>
	/// Finds documents; filter, sort and projection are JSON.
	/// </summary>
	[Message(30103)]
	public class DBFindManyRequest : IRequest, IMessage
	{
		public int RpcId { get; set; }

		public string Database { get; set; }

		public string Collection { get; set; }

		public string FilterJson { get; set; }

		public string SortJson { get; set; }

		public string ProjectJson { get; set; }

		public int Limit { get; set; }

		public int Skip { get; set; }
	}
}
