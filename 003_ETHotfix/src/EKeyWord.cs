namespace ETHotfix
{
	/// <summary>
	/// Error keys sent to the client; each value is its own name.
	/// </summary>
	public static class EKeyWord
	{
		public const string Data_Error = "Data_Error";
		public const string ShapeGuide_NoItem = "ShapeGuide_NoItem";
		public const string Unlock_Function = "Unlock_Function";
		public const string Task_NotFinish = "Task_NotFinish";
	}
}
