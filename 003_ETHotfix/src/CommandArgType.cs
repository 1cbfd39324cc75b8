namespace ETHotfix
{
	/// <summary>
	/// Argument keys of the home guard, hook battle and item commands.
	/// </summary>
	public static class CommandArgType
	{
		public const string iid = "iid";
		public const string e = "e";
		public const string seed = "seed";
		public const string bonus = "bonus";
		public const string isWin = "isWin";
		public const string i = "i";
		public const string time = "time";
		public const string battleType = "battleType";
		public const string race = "race";
		public const string team = "team";
		public const string cancel = "cancel";
		public const string mat = "mat";
		public const string amount = "amount";
	}
}
