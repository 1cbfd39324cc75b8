namespace ETHotfix
{
	/// <summary>
	/// Reward kinds of a trial node.
	/// </summary>
	public enum MiscOperateType
	{
		TrialPrint = 1,
		ExploreUnitExp = 2,
		Gold = 3,
	}
}
