/*
 * Most kinds alias a RecordKey constant, so they share storage with any RecordType member naming
 * the same key.
 */
namespace ETHotfix
{
	/// <summary>
	/// Record kinds; each takes the matching RecordKey id.
	/// </summary>
	public static class RecordKind
	{
		public const int Global = RecordKey.GlobalAttr;
		/// <summary>
		/// Item is the only plain literal here.
		/// </summary>
		public const int Item = 1;
		public const int MailConfigId = RecordKey.SendMailConfig;
		public const int HandBook = RecordKey.HandBookReword;
		public const int FinishBattle = RecordKey.FinishBattle;
		public const int RacingTower = RecordKey.RaceTower;
		/// <summary>
		/// The draw index and the draw count are separate records, RelicAccuGroup and RelicAccu.
		/// </summary>
		public const int RelicAccuDrawIndex = RecordKey.RelicAccuGroup;
		public const int RelicAccuDrawTimes = RecordKey.RelicAccu;
	}
}
