using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 堡垒训练营结算推送
    /// </summary>
    public class TrainBalanceResult : IPushHandler
    {
        /// <summary>
        /// 待执行的推送名称
        /// </summary>
        public override string Name => "TrainBalanceResult";

        /// <summary>
        /// 角色：role
        /// 参数：
        /// time: 结算时间
        /// s: score
        /// f: fruit
        /// b: 被击败
        /// The area has ended the role's training (its time ran out, the season balanced, or an
        /// attacker took its seat), so the role's training ends too; a training started after the
        /// balance is kept. The score and fruit it earned are the role's items 1135 and 1136.
        /// </summary>
        public override async ETTask Run(Role role, DData args)
        {
            TrainServiceProxy.GiveEarnings(role, args.QueryInt("s"), args.QueryInt("f"));
            var info = role.CastleTrainCampInfo;
            if (info.Time <= args.QueryLong("time"))
            {
                info.StopTrain();
            }
            await ETTask.CompletedTask;
        }
    }
}
