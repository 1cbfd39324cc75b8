namespace ETHotfix
{
	/// <summary>
	/// Team data key of the hero spirit skills the team brings into battle.
	/// </summary>
	public static class HeroSpiritKeys
	{
		public const string HeroSpiritSkill = "HeroSpiritSkill";
	}
}
