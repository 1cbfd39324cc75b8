namespace ETHotfix
{
	/// <summary>
	/// Attribute names for CharacterAttr.Get and Refresh.
	/// </summary>
	public static class NumericType
	{
		public const string Atn = "Atn";
		public const string CatapultDec = "CatapultDec";
	}
}
