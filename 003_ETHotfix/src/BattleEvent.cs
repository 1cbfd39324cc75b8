namespace ETHotfix
{
	/// <summary>
	/// Battle-wide events on the battle message bus; each id is the string the publishers use.
	/// </summary>
	public static class BattleEvent
	{
		public const string StartBattle = MsgType.StartBattle;
		public const string UnitAllControled = MsgType.UnitAllControled;
		public const string UnitLimitControled = "UnitLimitControled";
		public const string UnitStrongControled = "UnitStrongControled";
		public const string CastleDie = "CastleDie";
		public const string BattleOverEvent = MsgType.BattleOverEvent;
	}
}
