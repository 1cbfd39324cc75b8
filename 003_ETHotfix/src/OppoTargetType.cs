namespace ETHotfix
{
	/// <summary>
	/// Whom a bonus is for, as the attribute source it is refreshed under: Team is
	/// AttributeType.Team, the team-only source.
	/// </summary>
	public enum OppoTargetType
	{
		Team = (int)AttributeType.Team,
	}
}
