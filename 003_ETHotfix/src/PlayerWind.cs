namespace ETHotfix
{
	/// <summary>
	/// Holds the kinds of cultivate data a player is told to refresh (ExtraMessageCode.ExCultivateData).
	/// </summary>
	public static class PlayerWind
	{
		/// <summary>
		/// No file fixes these values; they are numbered in the order the repair code names them.
		/// </summary>
		public enum ExCultivateData
		{
			EngineAttr = 1,
			ZodiacAttr = 2,
			PictureAttr = 3,
			OriginAltar = 4,
			FishShip = 5,
			CollectionAll = 6,
			VIPLevel = 7,
		}
	}
}
