namespace ETHotfix
{
	/// <summary>
	/// State of a hook battle, stored in its Flag as an int.
	/// </summary>
	public enum HookBattleState
	{
		Finish = 1,
		Process = 2,
		Cancel = 3,
	}
}
