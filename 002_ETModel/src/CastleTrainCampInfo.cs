/*
 * Keeps one role's training camp state under the "traincamp" data key: membership, camp, seat,
 * countdown, income addition, daily counters and two sets of reward-claimed flags. IsJoin,
 * IsSenior and InTrain have no storage of their own. Each read derives them from Service, Seat or
 * Time being greater than zero, so they follow those values at once. Most setters use the
 * CompareSet helpers, while the daily low and high bounty fields use plain setters. Low and high
 * box claims go through two shared BitFlagValue instances keyed by reward id.
 */
namespace ETModel
{
    /// <summary>
    /// 城堡试炼场
    /// </summary>
    public class CastleTrainCampInfo : IRoleObject
    {
        public override string DataKey { get { return "traincamp"; } }

        /// <summary>
        /// 是否加入
        /// </summary>
        public bool IsJoin => this.Service > 0;
        /// <summary>
        /// 是否担当职位
        /// </summary>
        public bool IsSenior => this.Seat > 0;
        /// <summary>
        /// 是否有训练任务
        /// </summary>
        public bool InTrain => this.Time > 0;

        /// <summary>
        /// 所属地上城
        /// </summary>
        public int Service { get => GetInt("p1"); set => CompareSetInt("p1", value); }

        /// <summary>
        /// 所属阵营
        /// </summary>
        public int Camp { get => GetInt("p2"); set => CompareSetInt("p2", value); }

        /// <summary>
        /// 倒计时
        /// </summary>
        public long Time { get => GetLong("p3"); set => CompareSetLong("p3", value); }

        /// <summary>
        /// 职位
        /// </summary>
        public int Seat { get => GetInt("p4"); set => CompareSetInt("p4", value); }

        /// <summary>
        /// 收益增幅
        /// </summary>
        public Fix64 Addition { get => GetFix64("p5", 100); set => SetFix64("p5", value, 100); }

        /// <summary>
        /// 是否继承2倍收益
        /// </summary>
        public bool IsDouble { get => GetBoolean("p6"); set => CompareSetBoolean("p6", value); }

        /// <summary>
        /// 今日夺取和驱逐次数
        /// </summary>
        public int SnatchTimes { get => GetInt("p7"); set => CompareSetInt("p7", value); }

        /// <summary>
        /// 夺取和驱逐次数购买次数
        /// </summary>
        public int ExtraSnatchTimes { get => GetInt("p8"); set => CompareSetInt("p8", value); }
        /// <summary>
        /// 今日转移次数
        /// </summary>
        public int CampTransferTimes { get => GetInt("p9"); set => CompareSetInt("p9", value); }

        /// <summary>
        /// 今日最低赏金
        /// </summary>
        public int LowScore { get => GetInt("p10"); set => SetInt("p10", value); }

        /// <summary>
        /// 今日获得最低赏金层数
        /// </summary>
        public int LowStorey { get => GetInt("p11"); set => SetInt("p11", value); }

        /// <summary>
        /// 今日最高赏金
        /// </summary>
        public int HightScore { get => GetInt("p12"); set => SetInt("p12", value); }

        /// <summary>
        /// 今日获得最高赏金层数
        /// </summary>
        public int HightStorey { get => GetInt("p13"); set => SetInt("p13", value); }

        /// <summary>
        /// 挑战失败是否损失机甲
        /// </summary>
        public bool Lossless { get => GetBoolean("p14"); set => CompareSetBoolean("p14", value); }

        /// <summary>
        /// Last of the p-numbered keys, with p1 to p15 each used once; the reward flags below use
        /// the separate "0a" and "0b" prefixes instead.
        /// </summary>
        public bool IsVip { get => GetBoolean("p15"); set => CompareSetBoolean("p15", value); }

        /// <summary>
        /// One static instance serves every role, because each call passes in the object whose data
        /// is checked or changed.
        /// </summary>
        private static readonly BitFlagValue s_Low = new BitFlagValue("0a");//领取低等奖励
        /// <summary>
        /// Uses the "0b" prefix, kept distinct from "0a" so the high and low reward sets do not
        /// share a prefix.
        /// </summary>
        private static readonly BitFlagValue s_Hight = new BitFlagValue("0b");//领取高等奖励

        /// <summary>
        /// 领取低等奖励
        /// </summary>
        public bool CheckLowBoxFlag(int id) => s_Low.Check(this, id);

        /// <summary>
        /// Calls Set with no flag argument, unlike the BitFlagValue32 calls in other classes, which
        /// pass the flag explicitly.
        /// </summary>
        public void SetLowBoxFlag(int id) => s_Low.Set(this, id);

        /// <summary>
        /// Resets the whole low reward set at once; this class has no way to clear a single id.
        /// </summary>
        public void ClearLowBoxFlag() => s_Low.Reset(this);

        /// <summary>
        /// 领取高等奖励
        /// </summary>
        public bool CheckHightBoxFlag(int id) => s_Hight.Check(this, id);

        /// <summary>
        /// Same single-id marking as SetLowBoxFlag, but on the "0b" set.
        /// </summary>
        public void SetHightBoxFlag(int id) => s_Hight.Set(this, id);

        /// <summary>
        /// Resets every high reward flag together, independently of the low set.
        /// </summary>
        public void ClearHightBoxFlag() => s_Hight.Reset(this);
        public CastleTrainCampInfo(DDomain domain, DData db) : base(domain, db, true) { }
    }

}
