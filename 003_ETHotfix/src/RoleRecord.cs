namespace ETHotfix
{
	/// <summary>
	/// Role record ids of the gift pack pushes and the collection unlock, the RecordKey entries they
	/// are kept under.
	/// </summary>
	public static class RoleRecord
	{
		public const int AddPartsCount = RecordKey.PartBuildNum;
		public const int HeroAwakenPush = RecordKey.UnitAwakenGiftPack;
		public const int ZodiacPush = RecordKey.ZodiacGiftPack;
		public const int GloryJourneyPush = RecordKey.GloryJourneyGiftPack;
		public const int DonwPush = RecordKey.DroneGiftPack;
		public const int HeroSpiritPush = RecordKey.HeroSpiritGiftPack;
		public const int StarCountArtifact = RecordKey.CollectionStarAmount;
	}
}
