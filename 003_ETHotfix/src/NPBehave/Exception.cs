namespace NPBehave
{
	/// <summary>
	/// An error raised inside the behaviour-tree runtime; the battle fields' wave loaders catch it
	/// apart from other errors and log it.
	/// </summary>
	public class Exception : System.Exception
	{
	}
}
