namespace ETHotfix
{
	/// <summary>
	/// Hanging, at 99, sits apart from the ordered states 0 to 5.
	/// </summary>
	public enum BattleState
	{
		None = 0,
		Ready = 1,
		Fighting = 2,
		LoseOver = 3,
		WinOver = 4,
		Finish = 5,
		Hanging = 99,
	}
}
