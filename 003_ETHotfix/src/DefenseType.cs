namespace ETHotfix
{
	/// <summary>
	/// Kinds of damage SubUnit.DamageCount records beside dealt (0) and taken (1).
	/// </summary>
	public enum DefenseType
	{
		// A choice: the next kind after dealt and taken, for damage a shield absorbed.
		Shield = 2,
	}
}
