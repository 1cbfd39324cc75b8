namespace ETHotfix
{
	/// <summary>
	/// The battle field's setup steps that unit data subscribes to.
	/// </summary>
	public static class BattleMsgKeys
	{
		public const string AfterTeamReady = "AfterTeamReady";
		public const string BeforeReadyBattle = "BeforeReadyBattle";
	}
}
