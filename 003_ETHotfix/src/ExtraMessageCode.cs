namespace ETHotfix
{
	/// <summary>
	/// Extra message type of a cultivate data refresh.
	/// </summary>
	public enum ExtraMessageCode
	{
		ExCultivateData = 1,
	}
}
