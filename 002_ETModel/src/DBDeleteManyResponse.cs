namespace ETModel
{
	/// <summary>
	/// The number of documents deleted.
	/// </summary>
	[Message(30118)]
	public class DBDeleteManyResponse : IResponse, IMessage
	{
		public int RpcId { get; set; }

		public int Error { get; set; }

		public string Message { get; set; }

		public long Result { get; set; }
	}
}
