namespace ETHotfix
{
	/// <summary>
	/// Numbering starts at 1, so the default value 0 names no member.
	/// </summary>
	public enum ZodiacType
	{
		MainStar = 1,
		SubStar = 2,
		SkillStar = 3,
	}
}
