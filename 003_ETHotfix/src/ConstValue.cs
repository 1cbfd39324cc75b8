namespace ETHotfix
{
	/// <summary>
	/// Friend limits, and keys of skill release data (each value is its own name).
	/// </summary>
	public static class ConstValue
	{
		public const int FriendCountMax = 1;
		public const int FriendPointBonusCountMax = 2;
		public const string SkillData = "SkillData";
		public const string SkillDamage = "SkillDamage";
		public const string EffectType = "EffectType";
		public const string FeatureTarget = "FeatureTarget";
		public const string FeatureData = "FeatureData";
		public const string InterruptType = "InterruptType";
		public const string InterruptCD = "InterruptCD";
		public const string Wave = "Wave";
		public const string InvokeIndex = "InvokeIndex";
	}
}
