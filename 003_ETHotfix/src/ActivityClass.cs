namespace ETHotfix
{
	/// <summary>
	/// Activity classes of the server domain.
	/// </summary>
	public enum ActivityClass
	{
		PassFight = 1,
		FundChapter = 2,
		FundTower = 3,
		FundTitle = 4,
		FundFishing = 5,
	}
}
