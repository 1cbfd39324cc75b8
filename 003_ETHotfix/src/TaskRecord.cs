namespace ETHotfix
{
	/// <summary>
	/// Task record ids (the TaskPoolConfig task whose progress the record feeds).
	/// </summary>
	public static class TaskRecord
	{
		public const int CastlePeakFighting = TaskPoolConfig.TotalCastlePeak;
		public const int CastlePeakRegion = TaskPoolConfig.TotalCastlePeakRegion;
		public const int ArtifactLevel = TaskPoolConfig.TotalCollectionLevel;
	}
}
