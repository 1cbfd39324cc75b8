namespace ETModel
{
	/// <summary>
	/// The number of documents changed.
	/// </summary>
	[Message(30110)]
	public class DBUpdateResponse : IResponse, IMessage
	{
		public int RpcId { get; set; }

		public int Error { get; set; }

		public string Message { get; set; }

		public long Result { get; set; }
	}
}
