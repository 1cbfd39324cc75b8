namespace ETHotfix
{
	/// <summary>
	/// Kinds of a unit's counted hp change (SubUnit.DamageCount: 0 dealt, 1 taken). CureHp is 2,
	/// the kind ReliveImpact passes for restored hp; no file fixes it by name.
	/// </summary>
	public enum HeroBaseChange
	{
		CureHp = 2,
	}
}
