/*
 * The legion's war state, stored under data key "bi". It exposes the balance time, current and
 * best score, win and absence counters, flags and a reward DData as properties over short keys.
 * Missing values read as 0 or false, and BalanceReward is returned through GetData.
 */
namespace ETModel
{
    public class LegionWarInfo : ILegionObject
    {
        public override string DataKey { get { return "bi"; } }

        public LegionWarInfo(DDomain domain, DData db)
            :
        base(domain, db)
        { }

        // 积分结算时间戳,-1表示永不结算
        public long BalanceTime
        {
            // When the value has never been set it reads as 0, which is different from the -1
            // marker.
            get { return GetLong("bt", 0); }
            set { SetLong("bt", value); }
        }

        // 当前军团积分
        public int Score
        {
            get { return GetInt("s", 0); }
            set { SetInt("s", value); }
        }

        // 历史军团最大积分
        public int MaxScore
        {
            // Setting Score does not update MaxScore, so code that changes the score must raise
            // MaxScore itself.
            get { return GetInt("ms", 0); }
            set { SetInt("ms", value); }
        }

        // 是否已结算
        public bool IsBalance
        {
            get { return GetBoolean("p1", false); }
            set { SetBoolean("p1", value); }
        }

        // 历史某一本的最大扫荡层数
        public int MopUpLevel
        {
            get { return GetInt("p2", 0); }
            set { SetInt("p2", value); }
        }

        // 当前正在积分的本血量
        public long RobotPower
        {
            get { return GetLong("p3", 0); }
            set { SetLong("p3", value); }
        }

        // 获胜总次数
        public int WinTimes
        {
            get { return GetInt("p4", 0); }
            set { SetInt("p4", value); }
        }

        // 上一轮是否获胜
        public bool LastWin
        {
            get { return GetBoolean("p5", false); }
            set { SetBoolean("p5", value); }
        }

        // 结算奖励
        public DData BalanceReward
        {
            // The reward is kept as one nested DData under p6.
            get { return GetData("p6"); }
            set { SetData("p6", value); }
        }

        // 轮空标识
        public bool Bye
        {
            get { return GetBoolean("p7", false); }
            set { SetBoolean("p7", value); }
        }

        // 缺席次数
        public int MissTimes
        {
            get { return GetInt("p8", 0); }
            set { SetInt("p8", value); }
        }
    }
}
