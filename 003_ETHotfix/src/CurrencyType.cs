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
		public const int ShapeExp = RCode.ArkExp;

		// The relic draw checks and spends the relic key (1033), the relic upgrade the relic core
		// (1034), the items the commands cost; the relic dust's id is fixed by no file and takes
		// the next free value.
		public const int ImperialLy = 1034;
		public const int RelicDictum = 1033;
		public const int RelicDust = 6;
	}
}
