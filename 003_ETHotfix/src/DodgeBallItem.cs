namespace ETHotfix
{
	/// <summary>
	/// Item numbers the client reports in a DodgeBall result ("nums": item, count pairs). These values
	/// are not fixed by any file: they are numbered in the order the result check reads them.
	/// </summary>
	public static class DodgeBallItem
	{
		public const int HpS = 1;
		public const int ScoreS = 2;
		public const int ScoreL = 3;
	}
}
