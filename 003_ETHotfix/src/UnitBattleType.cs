namespace ETHotfix
{
	/// <summary>
	/// The battle type a unit's life component tests for. None is a unit outside any battle
	/// (BattleType.None, a value chosen here, not fixed by any file).
	/// </summary>
	public static class UnitBattleType
	{
		public const BattleType None = BattleType.None;
	}
}
