namespace ETHotfix
{
	/// <summary>
	/// Extra message ids of activity changes. These values are not fixed by any file: UpdActivityValue
	/// takes a number above the other extra message ids.
	/// </summary>
	public static class OperateType
	{
		public const int UpdActivityValue = 94;
	}
}
