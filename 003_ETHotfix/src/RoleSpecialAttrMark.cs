namespace ETHotfix
{
	/// <summary>
	/// Attribute name of the boss hp special attribute.
	/// </summary>
	public static class RoleSpecialAttrMark
	{
		public const string Hp = "Hp";
	}
}
