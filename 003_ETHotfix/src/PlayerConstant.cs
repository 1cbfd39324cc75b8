namespace ETHotfix
{
	/// <summary>
	/// Keys of a trial battle record.
	/// </summary>
	public static class PlayerConstant
	{
		public const string ActorId = "ActorId";
		public const string NodeId = "NodeId";
		public const string TeamType = "TeamType";
		public const string TrialEventType = "TrialEventType";
		public const string ConfigId = "ConfigId";
	}
}
