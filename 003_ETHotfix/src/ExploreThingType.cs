namespace ETHotfix
{
	/// <summary>
	/// Further reward kinds of a trial node, each the item it gives.
	/// </summary>
	public enum ExploreThingType
	{
		ThroneCore = ItemConfig.ThroneCore,
	}
}
