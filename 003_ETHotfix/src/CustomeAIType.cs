namespace ETHotfix
{
	/// <summary>
	/// Holds on a unit's custom AI (SubUnit.RefreshCustomeAI counts them). Not fixed by any file:
	/// SwallowSummon is one hold, as the other callers take and give back 1.
	/// </summary>
	public enum CustomeAIType
	{
		SwallowSummon = 1,
	}
}
