/*
 * Keeps ZoneDan battle records in BattleLog_ZoneDan alone; every power-side override does nothing
 * or returns null. Insert is replaced so a record goes straight to InsertByTime after Filter wraps
 * it and ToBytes serializes it.
 */
namespace ETHotfix
{
	public class BattleZoneDanRecordHandler : ABattleRecordHandler
	{
		protected override BattleType BattleType => BattleType.ZoneDan;

		public BattleZoneDanRecordHandler() : base()
		{
			// Set after base() has run, so both keys are null regardless of what the base
			// constructor assigned.
			KeyForPower = null;
			KeyForTime = null;
		}

		public override string Insert(string guid, int group, ETModel.DData data, long power)
		{
			// For group 0 the group becomes RadixHelper.UID(guid), while any other group, such as
			// 3, is used as given. The caller's power value is passed as InsertByTime's time
			// argument.
			return InsertByTime(group == 0 ? ETModel.RadixHelper.UID(guid) : group, Filter(data).ToBytes(), power);
		}

		protected override ETModel.DData Filter(ETModel.DData data)
		{
			// The saved payload is a new DData holding the input under "r" and a constant "v" of
			// 16L.
			return new ETModel.DData("r", data, "v", 16L);
		}

		protected override void ClearByPower()
		{

		}

		protected override void ClearByTime()
		{
			ETModel.BattleLog.Clear<ETModel.BattleLog_ZoneDan>();
		}

		protected override string InsertByTime(long group, byte[] bytes, long time)
		{
			return ETModel.BattleLog.Save<ETModel.BattleLog_ZoneDan>(group, bytes, time);
		}

		protected override ETModel.ETTask<byte[]> QueryByPower(long group, string id)
		{
			return null;
		}

		protected override ETModel.ETTask<byte[]> QueryByTime(long group, string id)
		{
			return ETModel.BattleLog.QueryAsBinAsync<ETModel.BattleLog_ZoneDan>(group, id);
		}

		/// <summary>
		/// No power-ordered table exists for this mode, so nothing is stored or removed there.
		/// </summary>
		protected override string InsertByPower(long group, byte[] bytes, long power)
		{
			return null;
		}

		protected override void RemoveByPower(long group, string id)
		{

		}

		protected override void RemoveByTime(long group, string id)
		{
			ETModel.BattleLog.Delete<ETModel.BattleLog_ZoneDan>(group, id);
		}
	}
}
