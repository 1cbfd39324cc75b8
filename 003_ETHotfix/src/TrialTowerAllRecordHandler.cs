/*
 * Saves TrialTowerAll battle records in BattleLog_TrialTowerSingle only, and leaves every
 * power-side override empty or returning null. Insert is overridden so each record is wrapped by
 * Filter, turned into bytes and written once through InsertByTime, and the Clear, Query and Remove
 * calls use the same type.
 */
namespace ETHotfix
{
	public class TrialTowerAllRecordHandler : ABattleRecordHandler
	{
		protected override BattleType BattleType => BattleType.TrialTowerAll;

		public TrialTowerAllRecordHandler() : base()
		{
			// Because base() has already run, these lines leave both keys null whatever the base
			// constructor set.
			KeyForPower = null;
			KeyForTime = null;
		}

		public override string Insert(string guid, int group, ETModel.DData data, long power)
		{
			// If group is 0 it is replaced with RadixHelper.UID(guid); a nonzero group like 12
			// passes through. The value named power is what InsertByTime receives as time.
			return InsertByTime(group == 0 ? ETModel.RadixHelper.UID(guid) : group, Filter(data).ToBytes(), power);
		}

		protected override ETModel.DData Filter(ETModel.DData data)
		{
			// Stores the incoming record under "r" together with a constant "v" of 16L.
			return new ETModel.DData("r", data, "v", 16L);
		}

		protected override void ClearByPower()
		{

		}

		protected override void ClearByTime()
		{
			ETModel.BattleLog.Clear<ETModel.BattleLog_TrialTowerSingle>();
		}

		protected override string InsertByTime(long group, byte[] bytes, long time)
		{
			return ETModel.BattleLog.Save<ETModel.BattleLog_TrialTowerSingle>(group, bytes, time);
		}

		protected override ETModel.ETTask<byte[]> QueryByPower(long group, string id)
		{
			return null;
		}

		protected override ETModel.ETTask<byte[]> QueryByTime(long group, string id)
		{
			return ETModel.BattleLog.QueryAsBinAsync<ETModel.BattleLog_TrialTowerSingle>(group, id);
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
			ETModel.BattleLog.Delete<ETModel.BattleLog_TrialTowerSingle>(group, id);
		}
	}
}
