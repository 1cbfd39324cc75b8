namespace ETHotfix
{
	/// <summary>
	/// Damage kinds the buffs pass to SubUnit.Damage. Not fixed by any file: each is damage a buff
	/// deals, so each is the Buff kind of DamageType.
	/// </summary>
	public static class SkillAniEventType
	{
		public const long SkillBuff = DamageType.Buff;
		public const long Bullet = DamageType.Buff;
		public const long SkillLinkBuff = DamageType.Buff;
		public const long SkillBalancedLinkBuff = DamageType.Buff;
	}
}
