namespace ETHotfix
{
	/// <summary>
	/// Function unlock ids checked before the cultivate attributes refresh.
	/// </summary>
	public static class RedPointDefine
	{
		public const int Collage = 1;
		public const int CollectionStele = 2;
		public const int Photo = 3;
		public const int OriginAltarSystem = 4;
		public const int Artisan = 5;
		public const int ZodiacMap = 6;
		public const int Fishing = 7;
		public const int FigureTitle = 8;
	}
}
