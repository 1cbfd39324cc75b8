namespace ETHotfix
{
	/// <summary>
	/// Record flags of the question and invitation systems. No file fixes them; they take record keys after
	/// RecordKey's last single-value key (514).
	/// </summary>
	public static class PlayerSystemFlag
	{
		public const int Question = 515;
		public const int Invitation = 516;
	}
}
