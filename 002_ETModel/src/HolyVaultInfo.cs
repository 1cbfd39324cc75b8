/*
 * Tracks holy vault progress: difficulty and level, three star conditions, a star reward state,
 * card-draw counters and level, an unlock time and a daily guarantee value. Achievement flags are
 * kept by a private static BitFlagValue under "0a". TotalStar is not stored; it is summed from the
 * three star properties on each read.
 */
namespace ETModel
{
    public class HolyVaultInfo : IRoleObject
    {
        public override string DataKey => "holyvault";

        public HolyVaultInfo(DDomain domain, DData db) : base(domain, db, true, true)
        {
        }

        /// <summary>
        /// 难度
        /// </summary>
        public int Difficulty
        {
            // Difficulty, Level and DrawLevel pass 1 as the second argument to GetInt, while the
            // other values pass 0.
            get => GetInt("p1", 1);
            set => SetInt("p1", value);
        }

        /// <summary>
        /// 当前关卡
        /// </summary>
        public int Level
        {
            get => GetInt("p2", 1);
            set => SetInt("p2", value);
        }

        /// <summary>
        /// 总星数
        /// </summary>
        public int TotalStar
        {
            // Reads three keys on each call. For example, Star1 1, Star2 0 and Star3 1 give 2. To
            // change the total, set the individual stars.
            get { return Star1 + Star2 + Star3; }
        }

        /// <summary>
        /// 三星1条件
        /// </summary>
        public int Star1
        {
            get => GetInt("p3", 0);
            set => SetInt("p3", value);
        }

        /// <summary>
        /// 三星2条件
        /// </summary>
        public int Star2
        {
            get => GetInt("p4", 0);
            set => SetInt("p4", value);
        }

        /// <summary>
        /// 三星3条件
        /// </summary>
        public int Star3
        {
            get => GetInt("p5", 0);
            set => SetInt("p5", value);
        }

        /// <summary>
        /// 星级奖励状态
        /// </summary>
        public int StarReward
        {
            get => GetInt("p6", 0);
            set => SetInt("p6", value);
        }

        /// <summary>
        /// 免费抽卡
        /// </summary>
        public int FreeDrawTimes
        {
            get => GetInt("p7", 0);
            set => SetInt("p7", value);
        }

        /// <summary>
        /// 购买轮次
        /// </summary>
        public int BuyDrawTimes
        {
            get => GetInt("p8", 0);
            set => SetInt("p8", value);
        }

        /// <summary>
        /// 最后抽卡id
        /// </summary>
        public int LastDrawId
        {
            get => GetInt("p9", 0);
            set => SetInt("p9", value);
        }

        /// <summary>
        /// 卡片等级
        /// </summary>
        public int DrawLevel
        {
            get => GetInt("p10", 1);
            set => SetInt("p10", value);
        }

        /// <summary>
        /// 解锁时间
        /// </summary>
        public int UnlockTime
        {
            get => GetInt("p11", 0);
            set => SetInt("p11", value);
        }

        /// <summary>
        /// 每日保底
        /// </summary>
        public int DrawGuard
        {
            get => GetInt("p12", 0);
            set => SetInt("p12", value);
        }

        /// <summary>
        /// Although it is declared after the properties, a static readonly field is set when the
        /// type initializes, so it is ready before any instance method uses it.
        /// </summary>
        private static readonly BitFlagValue s_Achieve = new BitFlagValue("0a", 1);

        /// <summary>
        /// flag defaults to true, so SetAchieve(no) marks the entry. Clearing needs an explicit
        /// false.
        /// </summary>
        public void SetAchieve(int no, bool flag = true)
        {
            s_Achieve.Set(this, no, flag);
        }

        public bool CheckAchieve(int no)
        {
            return s_Achieve.Check(this, no);
        }
    }
}
