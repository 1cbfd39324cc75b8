namespace ETHotfix
{
	/// <summary>
	/// Which activity condition a JudgeActivity message asks the client to judge again. ShapeUnlock
	/// is not fixed by any file.
	/// </summary>
	public enum ActivityConditionType
	{
		ShapeUnlock = 1,
	}
}
