namespace ETHotfix
{
	/// <summary>
	/// Error keys in upper case; the values are the keys the client knows.
	/// </summary>
	public static class StringConst
	{
		public const string DATA_ERROR = "Data_Error";
		public const string NOT_ENOUGH_DIAMOND = "NotEnough_Diamond";
		public const string NOT_ENOUGH_ITEM = "NotEnough_Item";
	}
}
