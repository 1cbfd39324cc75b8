namespace ETHotfix
{
	/// <summary>
	/// Log sources of level rewards; the same texts as LogFrom where it has one.
	/// </summary>
	public static class FlowDataType
	{
		public const string Pass = LogFrom.PassLevel;
		public const string Guide = "Guide";
		public const string Maze = LogFrom.Maze;
	}
}
