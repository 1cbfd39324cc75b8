namespace ETHotfix
{
	/// <summary>
	/// Values are explicit and leave gaps, so a new kind must use a number not already taken.
	/// Mergeout and Shock, which role_oper unlocks by, have no value in any file; they take the next free numbers.
	/// </summary>
	public enum UnlockType
	{
		None = 0,
		Gold = 1,
		Diamond = 2,
		Level = 3,
		MapLevel = 4,
		PassLevel = 5,
		MapChapter = 6,
		ArtifactChip = 10,
		LadderGrade = 12,
		GoblinBox = 14,
		SlotUnlock = 15,
		Tower = 16,
		AdventureLv = 17,
		ServerDay = 18,
		PictureScore = 19,
		HeroQuality = 20,
		MaxHeroLevel = 21,
		RaceTower = 22,
		LegionBossTimes = 23,
		HeroStar = 24,
		DiceMapLv = 25,
		MaxCollectionStar = 26,
		Mergeout = 27,
		Shock = 28,
		HandBookReword = 97,
		Custom = 98,
		Developing = 99,
	}
}
