namespace ETHotfix
{
	/// <summary>
	/// Explore counts: the role record of explores and the quick-explore task record.
	/// </summary>
	public static class DataRecordType
	{
		public const int ExploreTimes = RecordKey.ExploreNum;
		public const int ExploreQuick = TaskPoolConfig.TotalExploreQuick;
	}
}
