namespace ETHotfix
{
	/// <summary>
	/// Player record flags; the two without a RecordKey entry are numbered after RecordKey's flags.
	/// </summary>
	public static class PlayerRecord
	{
		public const int E_HANDBOOK_TASK = RecordKey.HandBookReword;
		public const int SwitchCollection = 513;
		public const int e_FishDiamond = 514;
	}
}
