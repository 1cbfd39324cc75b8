namespace ETModel
{
	/// <summary>
	/// Finds one document; filter, sort and projection are JSON.
	/// </summary>
	[Message(30101)]
	public class DBFindRequest : IRequest, IMessage
	{
		public int RpcId { get; set; }

		public string Database { get; set; }

		public string Collection { get; set; }

		public string FilterJson { get; set; }

		public string SortJson { get; set; }

		public string ProjectJson { get; set; }
	}
}
