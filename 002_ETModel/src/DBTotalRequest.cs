namespace ETModel
{
	/// <summary>
	/// Counts the whole collection.
	/// </summary>
	[Message(30107)]
	public class DBTotalRequest : IRequest, IMessage
	{
		public int RpcId { get; set; }

		public string Database { get; set; }

		public string Collection { get; set; }
	}
}
