namespace ETHotfix
{
	/// <summary>
	/// Task categories a legion counts red-packet tasks under (LegionInfo.AddRedPackTaskTimes). This
	/// value is not fixed by any file.
	/// </summary>
	public static class TaskCategoryType
	{
		public const int Daily = 1;
	}
}
