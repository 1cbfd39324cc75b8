namespace ETHotfix
{
	/// <summary>
	/// Battle data keys, used by name.
	/// </summary>
	public enum BattleDataType
	{
		RealDamage = 0,
		RealDamageType = 1,
		CheckBuff = 2,
		FromBuffId = 3,
		CustomCheckBuffType = 4,
	}
}
