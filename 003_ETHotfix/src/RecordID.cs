namespace ETHotfix
{
	/// <summary>
	/// Role record of the trial storeys passed; numbered after RecordKey's single values.
	/// </summary>
	public static class RecordID
	{
		public const int TrialStorey = 1099;
	}
}
