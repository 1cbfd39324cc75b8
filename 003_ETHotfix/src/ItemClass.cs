namespace ETHotfix
{
	/// <summary>
	/// Item ids of explore and fishing rewards; the known ones as the item code uses them.
	/// </summary>
	public static class ItemClass
	{
		public const int BoardPoints = 1;
		public const int BlueStardust = 2;
		public const int Gold = 1001;
		public const int RoleExp = 3;
		public const int UnitExp = 1012;
		public const int Dust = 1239;
		public const int Diamond = 1002;
		public const int Bait = 1282;
	}
}
