namespace ETModel
{
	/// <summary>
	/// Message keys returned to the client; each value is its own name.
	/// </summary>
	public static class TLanguage
	{
		public const string Activity_Expired = "Activity_Expired";
		public const string Activity_NoOpen = "Activity_NoOpen";
		public const string Activity_RushNone = "Activity_RushNone";
	}
}
