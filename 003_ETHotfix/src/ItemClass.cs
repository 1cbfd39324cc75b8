namespace ETHotfix
{
	/// <summary>
	/// Item ids of explore and fishing rewards; the known ones as the item code uses them.
	/// </summary>
	public static class ItemClass
	{
		public const int BoardPoints = ItemConfig.RewardBoardPoints;
		public const int BlueStardust = 2;
		public const int Gold = ItemConfig.Gold;
		public const int RoleExp = 3;
		public const int UnitExp = ItemConfig.UnitExp;
		public const int Dust = ItemConfig.HeroDust;
		public const int Diamond = ItemConfig.Diamond;
		public const int Bait = ItemConfig.FishBait;
	}
}
