namespace ETHotfix
{
	/// <summary>
	/// Rank types of the void clash lanes: for the 15- and 30-level clash, one list by score and one
	/// by level. No file fixes these values; they take the free types just below the void clash main
	/// rank 1997, but the 30-level score list is the theme's own board (928, the RankType of theme pool
	/// 24), which the stage's settlement reads among the server's own boards.
	/// </summary>
	public static class Ranklist
	{
		public const int VOID_CLASH_L15 = 1993;
		public const int VOID_CLASH_L15_LVL = 1994;
		public const int VOID_CLASH_L30 = 928;
		public const int VOID_CLASH_L30_LVL = 1996;
	}
}
