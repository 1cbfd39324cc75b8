namespace ETHotfix
{
	/// <summary>
	/// Where a released skill is placed.
	/// </summary>
	public enum SkillLocationType
	{
		None = 0,
		Default = 1,
		Self = 2,
		Head = 3,
		Center = 4,
		Target = 5,
		Skill = 6,
		Target2 = 7,
	}
}
