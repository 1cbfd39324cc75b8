namespace ETHotfix
{
	/// <summary>
	/// The battle type a unit's skill component tests for. Normal is a unit outside any battle
	/// (BattleType.None, a value chosen here, not fixed by any file): such a unit waits for the
	/// StartBattle event, while a unit of a running battle ticks its skills on the battle's frames.
	/// </summary>
	public static class Ability_BattleType
	{
		public const BattleType Normal = BattleType.None;
	}
}
