/*
 * Keeps one role's daily boss state under "dailyboss": settlement and start times, history and
 * accumulated damage, the challenge step, used and bought challenge counts and a server reward id.
 * Every field is a plain long or int read and write with no derived logic.
 */
namespace ETModel
{
    /// <summary>
    /// 每日Boss
    /// </summary>
    public class DailyBossInfo : IRoleObject
    {
        public override string DataKey { get { return "dailyboss"; } }

        public DailyBossInfo(DDomain domain, DData db) : base(domain, db, true) {  }

        /// <summary>
        /// 结算时间
        /// </summary>
        public long BalanceTime { get => GetLong("p1"); set => SetLong("p1", value); }


        /// <summary>
        /// 开始时间
        /// </summary>
        public long StartTime { get => GetLong("p2"); set => SetLong("p2", value); }


        /// <summary>
        /// 历史伤害
        /// </summary>
        public long BossDamage { get => GetLong("p4"); set => SetLong("p4", value); }



        /// <summary>
        /// 挑战Step
        /// </summary>
        public int BossStep { get => GetInt("p5"); set => SetInt("p5", value); }



        /// <summary>
        /// 已使用的挑战次数
        /// </summary>
        public int BattleUse { get => GetInt("p6"); set => SetInt("p6", value); }

        /// <summary>
        /// 购买的挑战次数
        /// </summary>
        public int BattleBuy { get => GetInt("p7"); set => SetInt("p7", value); }

        /// <summary>
        /// 累积伤害
        /// </summary>
        public long AccuDamage { get => GetLong("p8"); set => SetLong("p8", value); }


        /// <summary>
        /// Key p3 is not used in this class; ServerRewardId follows AccuDamage at p8.
        /// </summary>
        public int ServerRewardId { get => GetInt("p9"); set => SetInt("p9", value); }
    }
}
