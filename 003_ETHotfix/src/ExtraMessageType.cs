namespace ETHotfix
{
	/// <summary>
	/// Extra message types sent to the client with a reply.
	/// </summary>
	public static class ExtraMessageType
	{
		public const int ScoreType = 11;
		public const int ExtraResonanceInfo = 1;
		public const int RefreshObject = 2;
		public const int RefreshContainer = 3;
		public const int RefreshVoucher = 4;
		public const int RefreshAdventureLevel = 5;
		public const int ProfitRefresh = 11;
		public const int RefreshDiamond = 7;
		public const int RefreshGold = 8;
		public const int RefreshUseGold = 9;
		public const int RefreshUnitExp = 45;
		public const int RefreshUnit = 10;
		public const int UpdateAppellation = 12;
		public const int RefreshItem = 27;
		public const int RefreshUnlock = 15;
		public const int RefreshTheRanking = 16;
		public const int DailyTask = 17;
		public const int TaskType = 18;
		public const int WeeklyTask = 19;
		public const int Record = 20;
		public const int DailyRecord = 21;
		public const int WeeklyRecord = 22;
		public const int JudgeActivity = 24;
		public const int OnShapeAwakenChange = 25;
		public const int TeamLink = 13;
		// The values below are fixed by no file: the next free values after 45.
		public const int OnTacticsChange = 46;
		public const int OnFightSpeedChange = 47;
		public const int OnUnitLevelUp = 48;
		public const int UpdateUnlockResonanceLv = 49;
		public const int UpdateUnitResLevel = 50;
		// Fixed by no file: the next free value.
		public const int GuardLeaderLevel = 51;
	}
}
