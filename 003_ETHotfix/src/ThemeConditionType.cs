namespace ETHotfix
{
	/// <summary>
	/// Theme condition types.
	/// </summary>
	public enum ThemeConditionType
	{
		NeedItem = 1,
		Level = 2,
		ChargeSum = 3,
	}
}
