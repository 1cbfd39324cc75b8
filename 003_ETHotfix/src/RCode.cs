namespace ETHotfix
{
	/// <summary>
	/// Ark and shape draw ids: item ids, a daily record, a record and a task.
	/// </summary>
	public static class RCode
	{
		// The ark's experience item, which the artisan's upgrade checks (CurrencyType.ShapeExp) and spends.
		public const int ArkExp = 1222;
		public const int ShapeDrawToken = 2;
		public const int ShapeMagicDrawTimes = RecordKey.DailyShapeDrawCount;
		public const int TutorialShapeDraw = 3;
		public const int DrawShape = TaskPoolConfig.TotalShapeDraw;
	}
}
