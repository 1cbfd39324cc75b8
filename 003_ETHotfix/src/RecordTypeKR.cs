namespace ETHotfix
{
	/// <summary>
	/// Draw record ids of the KR draw rules.
	/// </summary>
	public static class RecordTypeKR
	{
		public const int FirstOrange = RecordKey.FirstDrawOrange;
		public const int FirstOrangeF = 1;
		public const int ShapeSpecial = 2;
	}
}
