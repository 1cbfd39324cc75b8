/*
 * Routes RaceTower battle records to two BattleLog types. BattleLog_RaceTowerX takes the power
 * value on save and BattleLog_RaceTower takes the time value. Clear, insert, query and remove each
 * forward directly to the generic BattleLog method for the chosen type.
 */
namespace ETHotfix
{
	public class BattleRaceTowerRecordHandler : ABattleRecordHandler
	{
		protected override BattleType BattleType => BattleType.RaceTower;

		/// <summary>
		/// No group is passed, so this clears the whole RaceTowerX store rather than one group's
		/// records.
		/// </summary>
		protected override void ClearByPower()
		{
			ETModel.BattleLog.Clear<ETModel.BattleLog_RaceTowerX>();
		}

		protected override void ClearByTime()
		{
			ETModel.BattleLog.Clear<ETModel.BattleLog_RaceTower>();
		}

		protected override string InsertByPower(long group, byte[] bytes, long power)
		{
			return ETModel.BattleLog.Save<ETModel.BattleLog_RaceTowerX>(group, bytes, power);
		}

		protected override string InsertByTime(long group, byte[] bytes, long time)
		{
			return ETModel.BattleLog.Save<ETModel.BattleLog_RaceTower>(group, bytes, time);
		}

		protected override ETModel.ETTask<byte[]> QueryByPower(long group, string id)
		{
			return ETModel.BattleLog.QueryAsBinAsync<ETModel.BattleLog_RaceTowerX>(group, id);
		}

		protected override ETModel.ETTask<byte[]> QueryByTime(long group, string id)
		{
			// Hands back the BattleLog task unawaited; the raw bytes come through unchanged.
			return ETModel.BattleLog.QueryAsBinAsync<ETModel.BattleLog_RaceTower>(group, id);
		}

		protected override void RemoveByPower(long group, string id)
		{
			ETModel.BattleLog.Delete<ETModel.BattleLog_RaceTowerX>(group, id);
		}

		protected override void RemoveByTime(long group, string id)
		{
			ETModel.BattleLog.Delete<ETModel.BattleLog_RaceTower>(group, id);
		}
	}
}
