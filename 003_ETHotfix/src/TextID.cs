namespace ETHotfix
{
	/// <summary>
	/// Error keys sent to the client; each value is its own name.
	/// </summary>
	public static class TextID
	{
		public const string Data_Error = "Data_Error";
		public const string Reward_Received = "Reward_Received";
		public const string Fishing_Fish_MaxLevel = "Fishing_Fish_MaxLevel";
		public const string NotEnough_Material = "NotEnough_Material";
		public const string Activity_Bonused = "Activity_Bonused";
		public const string Task_NotFinish = "Task_NotFinish";
	}
}
