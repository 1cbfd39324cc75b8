namespace ETHotfix
{
	/// <summary>
	/// Record kinds; each takes the matching RecordKey id.
	/// </summary>
	public static class RecordKind
	{
		public const int Global = 1501; // RecordKey.GlobalAttr
		public const int Item = 1;
		public const int MailConfigId = 510; // RecordKey.SendMailConfig
		public const int HandBook = 506; // RecordKey.HandBookReword
		public const int FinishBattle = 1003; // RecordKey.FinishBattle
		public const int RacingTower = 1516; // RecordKey.RaceTower
		public const int RelicAccuDrawIndex = 1054; // RecordKey.RelicAccuGroup
		public const int RelicAccuDrawTimes = 1053; // RecordKey.RelicAccu
	}
}
