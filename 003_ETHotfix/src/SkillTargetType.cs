namespace ETHotfix
{
	/// <summary>
	/// Custom target of a released skill; scopes below OneEnemy are area scopes.
	/// </summary>
	public enum SkillTargetType
	{
		OneEnemy = 1,
		Target = 2,
		Specify = 3,
		Self = 4,
		NPC = 5,
		Summoner = 6,
		Target2 = 7,
	}
}
