namespace ETHotfix
{
	/// <summary>
	/// Attributes an engine level row can raise (EngineLevelConfig.Attr). These values are not fixed
	/// by any file: they are numbered in the order the level sums read them.
	/// </summary>
	public enum EngineAttr
	{
		Def = 1,
		Res = 2,
		HitValue = 3,
		DodgeValue = 4,
		ExpDrop = 5,
	}
}
