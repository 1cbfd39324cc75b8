namespace ETHotfix
{
	/// <summary>
	/// How a theme task pool compares the task argument: equal, at most, above.
	/// </summary>
	public static class TaskArgType
	{
		public const int Eq = 1;
		public const int Le = 2;
		public const int Gt = 3;
	}
}
