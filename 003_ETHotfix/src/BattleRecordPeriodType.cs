/*
 * Int constants rather than an enum, so any int is accepted; Forever sits apart at 99.
 */
namespace ETHotfix
{
	public static class BattleRecordPeriodType
	{
		public const int Day = 0;
		public const int Week = 1;
		public const int Month = 2;
		public const int Year = 3;
		public const int Forever = 99;
	}
}
