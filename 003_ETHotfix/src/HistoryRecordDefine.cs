namespace ETHotfix
{
	/// <summary>
	/// Role records the cultivate data reads: the global attribute records (per GlobalAttrRequire,
	/// written by AddGlobalAttrRecord) and the picture claimed per hero, numbered after RecordKey's
	/// records per sub key.
	/// </summary>
	public static class HistoryRecordDefine
	{
		public const int Collections = RecordKey.GlobalAttr;
		public const int Picture = 1558;
	}
}
