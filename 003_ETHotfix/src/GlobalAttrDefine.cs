namespace ETHotfix
{
	/// <summary>
	/// Attribute names used for power and picture values.
	/// </summary>
	public static class GlobalAttrDefine
	{
		public const string Atk = "Atk";
		public const string Int = "Int";
		public const string Atn = "Atn";
		public const string Hp = "Hp";
	}
}
