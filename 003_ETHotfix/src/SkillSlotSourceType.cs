namespace ETHotfix
{
	/// <summary>
	/// Teams whose skill slots the job trial fills: the two job trial teams QuickTeam copies the main team into.
	/// </summary>
	public static class SkillSlotSourceType
	{
		public const int JobTrial = (int)TeamType.JobTrial1;
		public const int JobTrial2 = (int)TeamType.JobTrial2;
	}
}
