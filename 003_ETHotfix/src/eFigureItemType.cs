namespace ETHotfix
{
	/// <summary>
	/// Figure item kinds.
	/// </summary>
	public enum eFigureItemType
	{
		HeadIcon = 1,
		HeadFrame = 2,
		ChatFrame = 3,
		LegionIcon = 4,
	}
}
