namespace ETHotfix
{
	/// <summary>
	/// Unit and battle messages on the battle message bus; each id is the string the publishers use.
	/// </summary>
	public static class BattleMsg
	{
		public const string StartBattle = MsgType.StartBattle;
		public const string AfterStartBattle = MsgType.AfterStartBattle;
		public const string Crit = MsgType.Crit;
		public const string SkillHited = MsgType.SkillHited;
		public const string DamageCount = "DamageCount";
		public const string SummonShareEach = "SummonShareEach";
		public const string MonsterAppear = "MonsterAppear";
		public const string DailyBossCreateBox = "DailyBossCreateBox";
	}
}
