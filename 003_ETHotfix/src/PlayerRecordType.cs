/*
 * Gives each player record a fixed id. The seventeen members from GotUnit to FirstCharge take the
 * literals 1 to 17 in declaration order, so each of them has its own value.
 */
namespace ETHotfix
{
	/// <summary>
	/// Player record ids used by the data repair commands.
	/// </summary>
	public static class PlayerRecordType
	{
		public const int GotUnit = 1;
		public const int HeroPictureCharger = 2;
		public const int HeroPictureFighter = 3;
		public const int HeroPictureType = 4;
		public const int GoldDraw = 5;
		public const int Fairycard = 6;
		public const int FairyStone = 7;
		public const int ShapeDraw = 8;
		public const int ShapeTokenDraw = 9;
		public const int ConstellationDraw = 10;
		public const int ConstellationTokenDraw = 11;
		public const int LimitConstellationDraw = 12;
		public const int FairyRace = 13;
		public const int FairyRaceLado = 14;
		public const int TreasureDraw = 15;
		public const int TreasureFree = 16;
		public const int FirstCharge = 17;
		/// <summary>
		/// Fish alone takes its value from RecordKey.FishNewFlag, so it follows that key. Nothing
		/// here keeps it apart from the literals 1 to 17.
		/// </summary>
		public const int Fish = RecordKey.FishNewFlag;
	}
}
