namespace ETHotfix
{
	/// <summary>
	/// Hero trial log kinds.
	/// </summary>
	public static class TrialTAType
	{
		public const int NodeFlag = 1;
		public const int NodeID = 2;
		public const int NodeType = 3;
	}
}
