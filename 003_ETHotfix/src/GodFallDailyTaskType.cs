namespace ETHotfix
{
	/// <summary>
	/// GodFallDailyTaskConfig.TaskType: join a number of battles, or win a number. No file fixes the values;
	/// they are numbered in the order GodFallInfoExtension checks them.
	/// </summary>
	public enum GodFallDailyTaskType
	{
		Join = 1,
		Win = 2,
	}
}
