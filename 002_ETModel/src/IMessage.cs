namespace ETModel
{
	/// <summary>
	/// Marks a class that goes over a session as one message; its opcode comes from its
	/// [Message] attribute.
	/// </summary>
	public interface IMessage
	{
	}
}
