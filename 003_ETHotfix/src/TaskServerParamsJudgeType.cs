namespace ETHotfix
{
	/// <summary>
	/// Conditions of Role.UpdateTaskAppendBonus. The castle level condition is 3, as PlayerExtension passes it
	/// with the castle level.
	/// </summary>
	public static class TaskServerParamsJudgeType
	{
		public const int CastleLvTarget = 3;
		// Not fixed by any file: the next value, passed with the total pass level.
		public const int minMapLevel = 4;
	}
}
