namespace ETHotfix
{
	/// <summary>
	/// Attribute names set on a theme boss.
	/// </summary>
	public static class AttrName
	{
		public const string Hp = "Hp";
		public const string AtnPercent = "AtnPercent";
		public const string IntPercent = "IntPercent";
		public const string AtkSpeed = "AtkSpeed";
	}
}
