namespace ETHotfix
{
    /// <summary>
    /// Binds the Tower battle type to BattleLog_TowerX, whose Save receives a power value, and to
    /// BattleLog_Tower, whose Save receives a time value. Every override is a one-line forward to
    /// the generic BattleLog call for its type, passing group, id and payload through untouched, so
    /// changing storage means editing only the type arguments here.
    /// </summary>
    public class BattleTowerRecordHandler : ABattleRecordHandler
    {
        protected override BattleType BattleType => BattleType.Tower;

        /// <summary>
        /// Clear takes no group, so the entire TowerX store is emptied.
        /// </summary>
        protected override void ClearByPower()
        {
            ETModel.BattleLog.Clear<ETModel.BattleLog_TowerX>();
        }

        protected override void ClearByTime()
        {
            ETModel.BattleLog.Clear<ETModel.BattleLog_Tower>();
        }

        protected override string InsertByPower(long group, byte[] bytes, long power)
        {
            return ETModel.BattleLog.Save<ETModel.BattleLog_TowerX>(group, bytes, power);
        }

        protected override string InsertByTime(long group, byte[] bytes, long time)
        {
            return ETModel.BattleLog.Save<ETModel.BattleLog_Tower>(group, bytes, time);
        }

        /// <summary>
        /// The task is returned unawaited, and the result is the stored binary as BattleLog returns
        /// it.
        /// </summary>
        protected override ETModel.ETTask<byte[]> QueryByPower(long group, string id)
        {
            return ETModel.BattleLog.QueryAsBinAsync<ETModel.BattleLog_TowerX>(group, id);
        }

        protected override ETModel.ETTask<byte[]> QueryByTime(long group, string id)
        {
            return ETModel.BattleLog.QueryAsBinAsync<ETModel.BattleLog_Tower>(group, id);
        }

        protected override void RemoveByPower(long group, string id)
        {
            ETModel.BattleLog.Delete<ETModel.BattleLog_TowerX>(group, id);
        }

        protected override void RemoveByTime(long group, string id)
        {
            ETModel.BattleLog.Delete<ETModel.BattleLog_Tower>(group, id);
        }
    }
}
