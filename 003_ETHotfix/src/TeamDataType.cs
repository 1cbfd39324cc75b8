namespace ETHotfix
{
	/// <summary>
	/// The kinds of team data (TeamData.DataType). Battle is TeamData.TYPE_COMBAT, the kind the
	/// battle units report.
	/// </summary>
	public enum TeamDataType
	{
		Battle = TeamData.TYPE_COMBAT,
	}
}
