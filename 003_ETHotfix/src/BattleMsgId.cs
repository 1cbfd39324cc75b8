namespace ETHotfix
{
	/// <summary>
	/// The messages a behaviour node can publish (listed by reflection for the node editor).
	/// </summary>
	public static class BattleMsgId
	{
		public const string AddBattleUpdateAction = MsgType.AddBattleUpdateAction;
		public const string RemoveBattleUpdateAction = MsgType.RemoveBattleUpdateAction;
		public const string RefreshSingleBuff = "RefreshSingleBuff";
		public const string RefresThunderousMark = "RefresThunderousMark";
	}
}
