namespace ETModel
{
	/// <summary>
	/// First message of a session between servers: the checksum made from Id and Time, checked by
	/// the network's Auth.
	/// </summary>
	[Message(30001)]
	public class InnerAuth : IMessage
	{
		public int Id { get; set; }

		public long Time { get; set; }

		public string Checksum { get; set; }
	}
}
