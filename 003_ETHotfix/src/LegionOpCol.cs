namespace ETHotfix
{
	/// <summary>
	/// Legion operations checked against a member post.
	/// </summary>
	public enum LegionOpCol
	{
		Setting = 1,
		AgreeJoin = 2,
		LegionCup = 3,
		ModifyName = 4,
		SetIcon = 5,
		Kickout = 6,
		SetPost = 7,
		SetNotice = 8,
	}
}
