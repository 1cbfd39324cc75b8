namespace ETModel
{
	/// <summary>
	/// Counts of the common daily task (DailyTaskType.CommonTask). No file fixes this value: a
	/// resonance upgrade passes it as the progress it adds, so it is one step.
	/// </summary>
	public static class CommonTask
	{
		public const int ResonanceUpgradeCount = 1;
	}
}
