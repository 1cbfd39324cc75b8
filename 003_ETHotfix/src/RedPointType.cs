namespace ETHotfix
{
	/// <summary>
	/// Record keys behind red points. HeroPictureLike (a hero's picture like level, by unit id) is
	/// not fixed by any file: it takes the next number past RecordKey's.
	/// </summary>
	public static class RedPointType
	{
		public const int HeroPictureLike = 1604;
	}
}
