namespace ETHotfix
{
	/// <summary>
	/// Currency item ids; gold 1001, diamond 1002 and picture score 1026 as the item code uses
	/// them.
	/// </summary>
	public static class CurrencyType
	{
		public const int Score = 1;
		public const int Diamond = 1002;
		public const int Gold = 1001;
		public const int PictureScore = 1026;
		public const int MonsterCoin = 2;
		public const int ShapeExp = 3;

		// The relic currencies' ids are not fixed by any file; they take the next free values.
		public const int ImperialLy = 4;
		public const int RelicDictum = 5;
		public const int RelicDust = 6;
	}
}
