/*
 * Binds the Normal battle type to two BattleLog storage types. BattleLog_NormalX is the one whose
 * Save gets a power value, and BattleLog_Normal is the one whose Save gets a time value. Each
 * override passes its group and id unchanged to the matching generic BattleLog call, so this class
 * only chooses which storage type each operation uses.
 */
namespace ETHotfix
{
	public class BattleNormalRecordHandler : ABattleRecordHandler
	{
		protected override BattleType BattleType => BattleType.Normal;

		protected override void ClearByPower()
		{
			ETModel.BattleLog.Clear<ETModel.BattleLog_NormalX>();
		}

		protected override void ClearByTime()
		{
			ETModel.BattleLog.Clear<ETModel.BattleLog_Normal>();
		}

		protected override string InsertByPower(long group, byte[] bytes, long power)
		{
			return ETModel.BattleLog.Save<ETModel.BattleLog_NormalX>(group, bytes, power);
		}

		protected override string InsertByTime(long group, byte[] bytes, long time)
		{
			return ETModel.BattleLog.Save<ETModel.BattleLog_Normal>(group, bytes, time);
		}

		/// <summary>
		/// Returns the BattleLog task without awaiting it, so the caller receives the stored bytes
		/// as they are, with no decoding here.
		/// </summary>
		protected override ETModel.ETTask<byte[]> QueryByPower(long group, string id)
		{
			return ETModel.BattleLog.QueryAsBinAsync<ETModel.BattleLog_NormalX>(group, id);
		}

		protected override ETModel.ETTask<byte[]> QueryByTime(long group, string id)
		{
			return ETModel.BattleLog.QueryAsBinAsync<ETModel.BattleLog_Normal>(group, id);
		}

		protected override void RemoveByPower(long group, string id)
		{
			ETModel.BattleLog.Delete<ETModel.BattleLog_NormalX>(group, id);
		}

		protected override void RemoveByTime(long group, string id)
		{
			ETModel.BattleLog.Delete<ETModel.BattleLog_Normal>(group, id);
		}
	}
}
