namespace ETHotfix
{
	/// <summary>
	/// Which attribute bonus a RefreshAttrBonus message refreshes. The value is not fixed by any
	/// file.
	/// </summary>
	public enum eAttrBonusType
	{
		RaceTowerDice = 1,
	}
}
