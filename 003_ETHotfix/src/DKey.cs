namespace ETHotfix
{
	/// <summary>
	/// Keys of skill release data and battle data; each value is its own name.
	/// </summary>
	public static class DKey
	{
		public const string SkillData = "SkillData";
		public const string NoSameTarget = "NoSameTarget";
		public const string InvokeIndex = "InvokeIndex";
		public const string RealDamage = "RealDamage";
		public const string RealDamageType = "RealDamageType";
		public const string NoAppear = "NoAppear";
		public const string DelayRelive = "DelayRelive";
		public const string InitCantSelect = "InitCantSelect";
		public const string DieSourceId = "DieSourceId";
		public const string DeadDisplay = "DeadDisplay";
		public const string Config = "Config";
		public const string Steal = "Steal";
		public const string CauseSkillDamage = "CauseSkillDamage";
		public const string NoRecordDamage = "NoRecordDamage";
	}
}
