namespace ETHotfix
{
	/// <summary>
	/// The refresh message sent when a star god levels up (ExtMSGID's zodiac skill refresh) and
	/// the key of the newest units' list in Player.Other, which no file fixes: it takes its own
	/// name.
	/// </summary>
	public static class CustomConst
	{
		public const int RefreshSkillStar = ExtMSGID.RefreshZodiacSkill;
		public const string NewUnitList = nameof(NewUnitList);
	}
}
