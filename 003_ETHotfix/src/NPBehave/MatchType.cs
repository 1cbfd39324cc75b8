namespace NPBehave
{
	/// <summary>
	/// Two-valued selector stored as a byte; the default value is And (0).
	/// </summary>
	public enum MatchType : byte
	{
		And = 0,
		Or = 1,
	}
}
