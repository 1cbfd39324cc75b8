/*
 * String keys, each spelled exactly as its member name, one per attribute.
 */
namespace ETHotfix
{
	/// <summary>
	/// Attribute names of the player bonuses.
	/// </summary>
	public static class PlayerAttrConst
	{
		public const string Hp = "Hp";
		public const string Atk = "Atk";
		public const string Def = "Def";
		public const string Res = "Res";
		/// <summary>
		/// The G_ percent keys are texts separate from the plain Atk, Def and Hp keys.
		/// </summary>
		public const string G_AtkPercent = "G_AtkPercent";
		public const string G_DefendPercent = "G_DefendPercent";
		public const string G_HpPercent = "G_HpPercent";
		public const string Atn = "Atn";
		public const string Int = "Int";
	}
}
