namespace ETHotfix
{
	/// <summary>
	/// Role record ids used by the unit commands.
	/// </summary>
	public static class RoleRecordEnum
	{
		public const int Draw_DimmingNoFree = 1;
		public const int Draw_GuardNoFree = 2;
		public const int Draw_SssNoFree = 3;
		public const int Draw_Guard = 4;
		public const int Draw_Sss = 5;
		public const int UnitLevel = RecordKey.UnitMaxLevel;
		public const int UnitLevelMax = 6;
	}
}
