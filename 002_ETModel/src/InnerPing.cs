namespace ETModel
{
	/// <summary>
	/// Heartbeat between servers; the other end answers with an InnerPong of the same Value.
	/// </summary>
	[Message(30003)]
	public class InnerPing : IMessage
	{
		public int Value { get; set; }
	}
}
