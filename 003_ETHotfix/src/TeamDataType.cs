namespace ETHotfix
{
	/// <summary>
	/// The kinds of team data (TeamData.DataType). Battle is 2, TeamData.TYPE_COMBAT, the kind the
	/// battle units report.
	/// </summary>
	public enum TeamDataType
	{
		Battle = 2,
	}
}
