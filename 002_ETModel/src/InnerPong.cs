namespace ETModel
{
	/// <summary>
	/// Answer to an InnerPing, carrying its Value back.
	/// </summary>
	[Message(30004)]
	public class InnerPong : IMessage
	{
		public int Value { get; set; }
	}
}
