namespace ETHotfix
{
	/// <summary>
	/// Daily record of the legion red packet built once a day at 100 activity.
	/// </summary>
	public static class DailyRecordConfigIdType
	{
		public const int BuildRedPacket = RecordKey.DailyLegionRedPacketTask;
	}
}
