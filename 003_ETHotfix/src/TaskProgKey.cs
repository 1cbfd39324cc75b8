namespace ETHotfix
{
	/// <summary>
	/// Task ids refreshed by the monster atlas commands.
	/// </summary>
	public static class TaskProgKey
	{
		public const int MonsterAtlasTask = 1;
		public const int AddMarkMonFine = 2;
		public const int AddMarkShooterFine = 3;
		public const int AddMarkHunterFine = 4;
		public const int AddMarkAssitFine = 5;
		public const int AddMarkPioneFine = 6;
	}
}
