namespace ETHotfix
{
	/// <summary>
	/// Unit slot ids that Role.IsSlotUnlock is asked about. No file fixes the value; the third slot is taken as id 3.
	/// </summary>
	public static class BoardSlotIndex
	{
		public const int Third = 3;
	}
}
