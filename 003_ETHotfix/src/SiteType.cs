namespace ETHotfix
{
	/// <summary>
	/// Unit sites. Air is 2 and Land is 1 as the battle code tests them; the site lists are 0, 1, 2
	/// and 4.
	/// </summary>
	public enum SiteType
	{
		Left = 0,
		Land = 1,
		Center = 1,
		Air = 2,
		Bottom = 3,
		Right = 4,
	}
}
