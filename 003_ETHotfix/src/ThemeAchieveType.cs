namespace ETHotfix
{
	/// <summary>
	/// Theme task ids the legion actions feed (Role.AddThemeProg): a donation, a legion boss fight
	/// and a legion aid take the ThemeTaskPoolConfig legion task ids.
	/// </summary>
	public enum ThemeAchieveType
	{
		Theme_Quarter_DeliverySuccess = ThemeTaskPoolConfig.LegionDonate,
		Theme_Quarter_Leader_Subdue = ThemeTaskPoolConfig.LegionBoss,
		Theme_Quarter_Sweatshop_Boost = ThemeTaskPoolConfig.LegionAid,
	}
}
