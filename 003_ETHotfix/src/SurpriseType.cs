namespace ETHotfix
{
	/// <summary>
	/// Surprise bonus kinds passed to ThemeComponent.TryGiveSurpriseBonus; each name carries its number.
	/// </summary>
	public enum SurpriseType
	{
		SurpriseType_13 = 13,
		SurpriseType_16 = 16,
	}
}
