namespace ETHotfix
{
	/// <summary>
	/// Error keys sent to the client; each value is its own name.
	/// </summary>
	public static class TipIds
	{
		public const string Bag_Full = "Bag_Full";
		public const string BoardPoints_Full = "BoardPoints_Full";
		public const string Data_Error = "Data_Error";
		public const string NotEnough_Gold = "NotEnough_Gold";
		public const string NotEnough_Diamond = "NotEnough_Diamond";
		public const string NotEnough_UnitExp = "NotEnough_UnitExp";
		public const string NotEnough_Item = "NotEnough_Item";
	}
}
