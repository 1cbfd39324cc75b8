namespace ETHotfix
{
	/// <summary>
	/// Buff values a unit keeps by buff type (BattleUnitData.UpdateBuff / GetBuffValue), as the int
	/// keys those take.
	/// </summary>
	public static class BufferEffect
	{
		public const int ControlSummoner = (int)BuffType.ControlSummoner;
		/// <summary>The damage-deepen percent the DamageDeepEx handler keeps on its target.</summary>
		public const int DamageModPercent = (int)BuffType.DamageDeepEx;
		// The three strengthening values below are written by no handler in the code: a buff row
		// whose type is one of these numbers stores them through the generic UpdateBuff path.
		// They sit above BuffType.MaxHandle, in the band of values that no handler method takes.
		public const int MarinShellDefedDeeper = 1002;
		public const int WarlordCritRateLessHurt = 1003;
		public const int CancerHurtPlus = 1004;
	}
}
