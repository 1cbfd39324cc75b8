namespace ETModel
{
	/// <summary>
	/// Text keys of error messages sent to the client (ResponseUtil.CommonError); the client
	/// shows the text it has under the key, so each value is the key itself.
	/// </summary>
	public static class Lang
	{
		public const string Data_Error = "Data_Error";
		public const string NotEnough_Item = "NotEnough_Item";
		public const string NotEnough_Diamond = "NotEnough_Diamond";
		public const string NotEnough_HeroDust = "NotEnough_HeroDust";
		public const string Unit_NoFound = "Unit_NoFound";
		public const string Unit_Linked = "Unit_Linked";
		public const string Unit_Link_Other = "Unit_Link_Other";
		public const string Unit_Link_Dwon = "Unit_Link_Dwon";
		public const string Unit_QualityUp_UnAvailable = "Unit_QualityUp_UnAvailable";
		public const string Unit_RiseQuality_MaxLevel = "Unit_RiseQuality_MaxLevel";
		public const string Awaken_NotCanAwaken = "Awaken_NotCanAwaken";
		public const string Awaken_NeedNotHero = "Awaken_NeedNotHero";
	}
}
