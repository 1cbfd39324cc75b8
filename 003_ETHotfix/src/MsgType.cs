/*
 * Keeps the event names of the battle message bus as string constants, so a publisher and its
 * subscribers meet only when both use exactly the same string.
 */
namespace ETHotfix
{
	/// <summary>
	/// Battle message ids subscribed and published on the battle message bus.
	/// </summary>
	public static class MsgType
	{
		/// <summary>
		/// StartBattle and AfterStartBattle are separate ids, so a handler subscribed to one is not
		/// called for the other.
		/// </summary>
		public const string StartBattle = "StartBattle";
		public const string AfterStartBattle = "AfterStartBattle";
		public const string AfterAddSkill = "AfterAddSkill";
		public const string BattleUnitCheck = "BattleUnitCheck";
		/// <summary>
		/// Several values keep their own spelling, such as UnitAllControled and SkillHited, so
		/// subscribers should use these constants rather than retyping the words.
		/// </summary>
		public const string UnitAllControled = "UnitAllControled";
		public const string OnReleaseSkill = "OnReleaseSkill";
		public const string AfterReleaseSkill = "AfterReleaseSkill";
		public const string AfterSummonData = "AfterSummonData";
		public const string AfterSummon = "AfterSummon";
		public const string Crit = "Crit";
		public const string SkillHited = "SkillHited";
		public const string BeforeHeroHurt = "BeforeHeroHurt";
		public const string SkilledTarget = "SkilledTarget";
		public const string RefreshTeamHp = "RefreshTeamHp";
		public const string AddNewEnemy = "AddNewEnemy";
		public const string UnitDie = "UnitDie";
		public const string AfterUnitDie = "AfterUnitDie";
		public const string BattleOverEvent = "BattleOverEvent";
		public const string AddBattleUpdateAction = "AddBattleUpdateAction";
		public const string RemoveBattleUpdateAction = "RemoveBattleUpdateAction";
		public const string BeforeHeroHurtTrigger = "BeforeHeroHurtTrigger";
		public const string UpdateTotalHp = "UpdateTotalHp";
	}
}
