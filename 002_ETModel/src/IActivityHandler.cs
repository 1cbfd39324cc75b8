/*
 * Contract for one timed activity, with its id, name, start and end times, and an IsOpening check.
 * Per-role calls sync, reset and stop the role's activity data. Four claim calls return a string
 * result, and hooks react to charges and the daily turn.
 */
using System.Collections.Generic;

namespace ETModel
{
    public interface IActivityHandler
    {
        int ID { get; }

        string Name { get; }

        long StartTime { get; }

        long EndTime { get; }

        bool IsOpening();

        /// <summary>
        /// 初始化时实例化了活动进程对象,但马上可能就会回收活动的奖励数据!
        /// </summary>
        void Reset();

        /// <summary>
        /// 每日精确时间切割同步角色活动数据
        /// </summary>
        void Sync(Role role);

        /// <summary>
        /// Stop, DoReset, SetBonused and OnCharged take the role's Activity record with the role;
        /// OnDaily takes only the record.
        /// </summary>
        void Stop(Role role, Activity activity);

        /// <summary>
        /// 此时,已特殊处理了角色首次活动(注意:添加相应的区分活动前/后的数据处理,如活动前这部分情况(这里就重置,不进行同步了))
        /// 正常角色活动会在特定段前重置
        /// </summary>
        void DoReset(Role role, Activity activity);

        /// <summary>
        /// 此处的兑换是充值货币作为购买物品条件
        /// </summary>
        string DoBuy(Role role, int no);

        //此处的兑换是玩家活动点数作为购买物品条件
        string DoBonus(Role role, int no);
        
        //领取活动阶段里程碑奖励
        string DoBonusTask(Role role, int task);

        //消费可兑换商店购买物品
        string DoBuyScore(Role role, int num);

        void SetBonused(Role role, Activity activity, int no);

        void SendBonus(Role role, List<BonusInfo> bonusInfos);

        void OnCharged(Role role, Activity activity, int no);

        void OnDaily(Activity activity);

        void Dispose();
    }
}
