namespace NPBehave
{
	/// <summary>
	/// Three node kinds numbered 0 to 2; the default is Composite.
	/// </summary>
	public enum NodeType
	{
		Composite = 0,
		Decorator = 1,
		Task = 2,
	}
}
