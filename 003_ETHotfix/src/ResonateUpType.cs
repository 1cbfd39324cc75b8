namespace ETHotfix
{
	/// <summary>
	/// Bits of ResonanceInfo.GetResonateUpgradeType's answer, which ORs them together. No file fixes the bits;
	/// each takes the next one.
	/// </summary>
	public static class ResonateUpType
	{
		public const int CanLevelUp = 1;
		public const int Max = 2;
		public const int LevelLimit = 4;
	}
}
