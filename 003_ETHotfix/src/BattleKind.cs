namespace ETHotfix
{
	/// <summary>
	/// Values from 100 upward form a separate group from Against.
	/// Normal, Attack, ExercisePve, CampaignKillSimpleNormal and Test_Sum are not fixed by any
	/// file. Attack is the kind of a field that no team's castle names (nothing sets it, so it is
	/// the kind a field starts and is reset with, None), where killing every enemy wins
	/// (BattleUnitComponent.CheckEnemy); Normal and ExercisePve take the next free values;
	/// the last two are the thresholds the callers compare with (`>=`) and sit at 100, where the
	/// separate group starts.
	/// </summary>
	public enum BattleKind
	{
		None = 0,
		Against = 1,
		Normal = 2,
		Attack = 0,
		ExercisePve = 4,
		CampaignKillSimpleNormal = 100,
		Test_Sum = 100,
		Wall = 100,
		AbyssTotems = 101,
		Boss = 102,
	}
}
