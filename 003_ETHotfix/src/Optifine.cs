namespace ETHotfix
{
	/// <summary>
	/// Tuning values. RiseBossUnitDefaultLV, the lowest level a unit enters a boss rise battle at,
	/// is not fixed by any file: 1, the lowest level, keeps every unit's own level.
	/// </summary>
	public static class Optifine
	{
		public const int RiseBossUnitDefaultLV = 1;
	}
}
