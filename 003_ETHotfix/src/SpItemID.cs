namespace ETHotfix
{
	/// <summary>
	/// Item ids the ladder spends and gives. Ladder is the ladder challenge token; Ration's value is
	/// fixed by no file: it takes the next item id no ItemConfig constant uses.
	/// </summary>
	public enum SpItemID
	{
		Ladder = ItemConfig.LadderChallenge,
		Ration = 1219,
	}
}
