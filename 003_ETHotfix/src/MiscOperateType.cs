namespace ETHotfix
{
	/// <summary>
	/// Reward kinds of a trial node, each the item it gives.
	/// </summary>
	public enum MiscOperateType
	{
		TrialPrint = ItemConfig.TrialPrint,
		ExploreUnitExp = ItemConfig.UnitExp,
		Gold = ItemConfig.Gold,
	}
}
