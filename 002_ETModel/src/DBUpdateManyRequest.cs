namespace ETModel
{
	/// <summary>
	/// Updates the documents that match; filter and update are JSON.
	/// </summary>
	[Message(30111)]
	public class DBUpdateManyRequest : IRequest, IMessage
	{
		public int RpcId { get; set; }

		public string Database { get; set; }

		public string Collection { get; set; }

		public string FilterJson { get; set; }

		public string UpdateJson { get; set; }

		public bool IsUpsert { get; set; }
	}
}
