namespace ETModel
{
	/// <summary>
	/// Inserts one BSON document.
	/// </summary>
	[Message(30119)]
	public class DBInsertRequest : IRequest, IMessage
	{
		public int RpcId { get; set; }

		public string Database { get; set; }

		public string Collection { get; set; }

		public byte[] Document { get; set; }
	}
}
