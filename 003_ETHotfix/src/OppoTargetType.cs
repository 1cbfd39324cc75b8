namespace ETHotfix
{
	/// <summary>
	/// Whom a bonus is for, as the attribute source it is refreshed under. Not fixed by any file:
	/// Team is AttributeType.Team (1), the team-only source.
	/// </summary>
	public enum OppoTargetType
	{
		Team = 1,
	}
}
