namespace ETHotfix
{
	/// <summary>
	/// Unlock condition types passed to UnlockHelper.DoUnlock; the legion boss condition is the
	/// UnlockType that counts legion boss attacks.
	/// </summary>
	public static class UnlockConditionType
	{
		public const int LegionBossTopTime = (int)UnlockType.LegionBossTimes;
	}
}
