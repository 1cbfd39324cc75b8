namespace ETHotfix
{
	/// <summary>
	/// Daily task ids; members matching a TaskPoolConfig daily entry take its id.
	/// </summary>
	public static class DailyTaskType
	{
		public const int Remnant = TaskPoolConfig.DailyRemnant;
		public const int e_GoldGiftMax = TaskPoolConfig.DailyGoldPresent;
		public const int CommonTask = 1;
		public const int GlobalTower = TaskPoolConfig.DailyTower;
		public const int Trial = 2;
		public const int Skill = 3;
		public const int Formation = 4;
		public const int TinyOrder = 5;
		// The values below are fixed by no file: the next free values.
		public const int BattleTimes = 6;
		public const int Fish = 7;
		public const int DiceMap = 8;
	}
}
