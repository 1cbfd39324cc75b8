namespace ETHotfix
{
	/// <summary>
	/// Further reward kinds of a trial node, numbered on from MiscOperateType's; no file fixes the value.
	/// </summary>
	public enum ExploreThingType
	{
		ThroneCore = 4,
	}
}
