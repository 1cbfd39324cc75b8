/*
 * Stores RallyMatch battle records only in the BattleLog_Ladder type; every power-side hook is
 * empty or returns null. Insert is overridden to skip any power path: it wraps the data with
 * Filter, serializes it with ToBytes and writes it once through InsertByTime.
 */
namespace ETHotfix
{
	public class BattleRallyMatchRecordHandler : ABattleRecordHandler
	{
		protected override BattleType BattleType => BattleType.RallyMatch;

		public BattleRallyMatchRecordHandler() : base()
		{
			// These assignments run after base(), so both keys end up null whatever the base
			// constructor set.
			KeyForPower = null;
			KeyForTime = null;
		}

		public override string Insert(string guid, int group, ETModel.DData data, long power)
		{
			// A zero group is replaced by RadixHelper.UID(guid); for example, group 7 stays 7,
			// while group 0 takes the value derived from guid. The power argument fills
			// InsertByTime's time parameter.
			return InsertByTime(group == 0 ? ETModel.RadixHelper.UID(guid) : group, Filter(data).ToBytes(), power);
		}

		protected override ETModel.DData Filter(ETModel.DData data)
		{
			// Nests the whole record under key "r", beside a fixed "v" entry of 16L.
			return new ETModel.DData("r", data, "v", 16L);
		}

		protected override void ClearByPower()
		{

		}

		protected override void ClearByTime()
		{
			ETModel.BattleLog.Clear<ETModel.BattleLog_Ladder>();
		}

		protected override string InsertByTime(long group, byte[] bytes, long time)
		{
			return ETModel.BattleLog.Save<ETModel.BattleLog_Ladder>(group, bytes, time);
		}

		protected override ETModel.ETTask<byte[]> QueryByPower(long group, string id)
		{
			return null;
		}

		protected override ETModel.ETTask<byte[]> QueryByTime(long group, string id)
		{
			return ETModel.BattleLog.QueryAsBinAsync<ETModel.BattleLog_Ladder>(group, id);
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
			ETModel.BattleLog.Delete<ETModel.BattleLog_Ladder>(group, id);
		}
	}
}
