namespace ETModel
{
	/// <summary>
	/// Deletes one document; the filter is JSON.
	/// </summary>
	[Message(30115)]
	public class DBDeleteRequest : IRequest, IMessage
	{
		public int RpcId { get; set; }

		public string Database { get; set; }

		public string Collection { get; set; }

		public string FilterJson { get; set; }
	}
}
