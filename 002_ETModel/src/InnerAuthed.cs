namespace ETModel
{
	/// <summary>
	/// Tells the connecting server that its InnerAuth was accepted.
	/// </summary>
	[Message(30002)]
	public class InnerAuthed : IMessage
	{
	}
}
