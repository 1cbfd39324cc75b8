namespace ETHotfix
{
	/// <summary>
	/// Keys of a trial monster team record.
	/// </summary>
	public static class RoleConstant
	{
		public const string SlotInfos = "SlotInfos";
		public const string SlotsData = "SlotsData";
		public const string Shape = "Shape";
	}
}
