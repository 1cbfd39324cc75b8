namespace ETHotfix
{
	/// <summary>
	/// Explore config types.
	/// </summary>
	public enum ExploreType
	{
		Random = 1,
		Gold = 2,
		DiamondLimit = 3,
		Page = 4,
		ExploreBoard = 5,
		Exp = 6,
		HeroExp = 7,
		UnitExp = 8,
	}
}
