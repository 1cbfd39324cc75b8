namespace ETHotfix
{
	/// <summary>
	/// Item ids of the recommended explore rewards: the same conversion items the role's explore
	/// boxes give for gold, unit exp and exp.
	/// </summary>
	public enum RecommentdType
	{
		Gold = CommonConfig.ConvGold,
		Unitex = CommonConfig.ConvUnitExp,
		Exp = CommonConfig.ConvExp,
	}
}
