namespace ETModel
{
	/// <summary>
	/// Updates one document; filter and update are JSON.
	/// </summary>
	[Message(30109)]
	public class DBUpdateRequest : IRequest, IMessage
	{
		public int RpcId { get; set; }

		public string Database { get; set; }

		public string Collection { get; set; }

		public string FilterJson { get; set; }

		public string UpdateJson { get; set; }

		public bool IsUpsert { get; set; }
	}
}
