namespace ETHotfix
{
	/// <summary>
	/// Hanging, at 99, sits apart from the ordered states 0 to 5.
	/// </summary>
	public enum BattleState
	{
		None = 0,
		/// <summary>
		/// Loading (a value chosen here) is the state before Ready, shared with None: the battle
		/// code's `State > Loading` means the field has loaded.
		/// </summary>
		Loading = 0,
		Ready = 1,
		Fighting = 2,
		LoseOver = 3,
		WinOver = 4,
		Finish = 5,
		/// <summary>
		/// FakeWin (a value chosen here) closes the range of final states that start at Finish.
		/// </summary>
		FakeWin = 6,
		Hanging = 99,
	}
}
