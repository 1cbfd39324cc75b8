namespace ETHotfix
{
	/// <summary>
	/// Values from 100 upward form a separate group from Against.
	/// </summary>
	public enum BattleKind
	{
		None = 0,
		Against = 1,
		Wall = 100,
		AbyssTotems = 101,
		Boss = 102,
	}
}
