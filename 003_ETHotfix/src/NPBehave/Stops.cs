namespace NPBehave
{
	/// <summary>
	/// Six values numbered 0 to 5; the default value is None.
	/// </summary>
	public enum Stops
	{
		None = 0,
		Self = 1,
		LowerPriority = 2,
		Both = 3,
		ImmediateRestart = 4,
		LowerPriorityImmediateRestart = 5,
	}
}
