namespace ETHotfix
{
	/// <summary>
	/// Task record ids the GM operations set (the TaskPoolConfig task whose progress the record
	/// feeds).
	/// </summary>
	public static class RecordTaskKind
	{
		public const int OPPCastlePeakLv = TaskPoolConfig.TotalCastlePeakRegion;
	}
}
