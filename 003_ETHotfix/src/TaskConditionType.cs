namespace ETHotfix
{
	/// <summary>
	/// Task goal ids. RaceMissionDaily, a weekly task goal, is not fixed by any file: it takes the
	/// next weekly id past 2001 to 2004, which the other weekly callers pass as numbers.
	/// </summary>
	public static class TaskConditionType
	{
		public const int RaceMissionDaily = 2005;
	}
}
