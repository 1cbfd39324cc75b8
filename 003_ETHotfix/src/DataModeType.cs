namespace ETHotfix
{
	/// <summary>
	/// Kinds of unit data, as TeamData numbers its team kinds.
	/// </summary>
	public static class DataModeType
	{
		public const int UnitData_Common = TeamData.TYPE_COMMON;
	}
}
