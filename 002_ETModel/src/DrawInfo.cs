/*
 * Holds one role's draw record under "draw": many int counters, a boolean, several DData tables,
 * and two bit-flag sets. Each property forwards to the base keyed accessors with a "p" key. Every
 * int reads 0 and the boolean reads false until written. DrawWishs is a DData whose keys are race
 * numbers as strings, and GetRaceWishs turns one entry into an int array. The shape-box and
 * remnant-box flags live in two static BitFlagValue32 helpers on "0a" and "0b", each applied to
 * the instance passed in.
 */
namespace ETModel
{
    public class DrawInfo : IRoleObject
    {
        public override string DataKey { get { return "draw"; } }

        public int DrawWishPurpleProp
        {
            get { return GetInt("p1", 0); }
            set { SetInt("p1", value); }
        }

        public int AccuScore
        {
            get { return GetInt("p3", 0); }
            set { SetInt("p3", value); }
        }

        /// <summary>
        /// Keys are race numbers converted to strings; GetRaceWishs reads each value as an int
        /// array. The setter uses the generic Set rather than SetData.
        /// </summary>
        public DData DrawWishs
        {
            get { return GetData("p5"); }
            set { Set("p5", value); }
        }

        public int AccuRace
        {
            get { return GetInt("p6", 0); }
            set { SetInt("p6", value); }
        }

        /// <summary>
        /// 上次伙伴保底
        /// </summary>
        public int GuardFriendTimes
        {
            get { return GetInt("p7", 0); }
            set { SetInt("p7", value); }
        }

        /// <summary>
        /// 上次种族保底
        /// </summary>
        public int GuardRaceTimes
        {
            get { return GetInt("p8", 0); }
            set { SetInt("p8", value); }
        }

        /// <summary>
        /// 上次普通保底
        /// </summary>
        public int GuardNormalTimes
        {
            get { return GetInt("p9", 0); }
            set { SetInt("p9", value); }
        }

        /// <summary>
        /// 上次橙SSS保底
        /// </summary>
        public int OrangeSSSNormalTimes
        {
            get { return GetInt("p10", 0); }
            set { SetInt("p10", value); }
        }

        /// <summary>
        /// 上次王冠保底
        /// </summary>
        public int DimmingNormalTimes
        {
            get { return GetInt("p11", 0); }
            set { SetInt("p11", value); }
        }

        /// <summary>
        /// 上次神秘许愿保底
        /// </summary>
        public int GuardWishTimes
        {
            get { return GetInt("p12", 0); }
            set { SetInt("p12", value); }
        }

        /// <summary>
        /// 上次伙伴池，总共抽取次数。用于判断是否达到新伙伴出现条件
        /// </summary>
        public int TotalFriendTimes
        {
            get { return GetInt("p13", 0); }
            set { SetInt("p13", value); }
        }

        /// <summary>
        /// 上次普通抽奖总次数，用于判断是否达到多抽卡片飞向伙伴对应次数
        /// </summary>
        public int TotalNormalDrawTimes
        {
            get { return GetInt("p14", 0); }
            set { SetInt("p14", value); }
        }

        /// <summary>
        /// 上次种族池总抽取数，用于判断是否达到普通池奖励
        /// </summary>
        public int TotalRaceTimes
        {
            get { return GetInt("p15", 0); }
            set { SetInt("p15", value); }
        }

        /// <summary>
        /// 抽奖次数 限时和普通
        /// </summary>
        public int TotalNormalTimes
        {
            // TotalNormalTimes, TotalNormalTokenTimes and TotalNormalDiamondTimes are separate
            // keys ("p16" to "p18"). Nothing in this class derives one from another, so each must
            // be updated through its own setter.
            get { return GetInt("p16", 0); }
            set { SetInt("p16", value); }
        }

        /// <summary>
        /// 统计抽奖次数 只对钥匙抽奖
        /// </summary>
        public int TotalNormalTokenTimes
        {
            get { return GetInt("p17", 0); }
            set { SetInt("p17", value); }
        }
        /// <summary>
        /// 统计抽奖次数 只对钻石抽奖
        /// </summary>
        public int TotalNormalDiamondTimes
        {
            get { return GetInt("p18", 0); }
            set { SetInt("p18", value); }
        }

        /// <summary>
        /// 圣像积分
        /// </summary>
        public int ShapeScore
        {
            get { return GetInt("p19", 0); }
            set { SetInt("p19", value); }
        }

        /// <summary>
        /// 遗物积分
        /// </summary>
        public int RemnantScore
        {
            get { return GetInt("p20", 0); }
            set { SetInt("p20", value); }
        }

        /// <summary>
        /// 上次王冠-钻石种族保底
        /// </summary>
        public int GuardDimmingRaceTimes
        {
            get { return GetInt("p21", 0); }
            set { SetInt("p21", value); }
        }

        /// <summary>
        /// 上次王冠-钻石种族mat保底
        /// </summary>
        public bool GuardDimmingRaceMat
        {
            // The only boolean on this record; it reads false until set.
            get { return GetBoolean("p22", false); }
            set { SetBoolean("p22", value); }
        }

        /// <summary>
        /// 上次王冠-钻石石头保底
        /// </summary>
        public int GuardDimmingStoneTimes
        {
            get { return GetInt("p23", 0); }
            set { SetInt("p23", value); }
        }
        
        /// <summary>
        /// 上次评分保底统计SS
        /// </summary>
        public int GuardScoreSSTimes
        {
            get { return GetInt("p24", 0); }
            set { SetInt("p24", value); }
        }
       
        /// <summary>
        /// 上次评分保底统计SSS
        /// </summary>
        public int GuardScoreSSSTimes
        {
            get { return GetInt("p25", 0); }
            set { SetInt("p25", value); }
        }

        /// <summary>
        /// 上次10连抽四命
        /// </summary>
        public int TenDrawFourOrangeRandomTimes
        {
            // The random count on "p26" and the target on "p27" are stored independently. This
            // class applies no comparison between them.
            get { return GetInt("p26", 0); }
            set { SetInt("p26", value); }
        }

        /// <summary>
        /// 上次10连抽四命目标
        /// </summary>
        public int TenDrawFourOrangeTotalTimes
        {
            get { return GetInt("p27", 0); }
            set { SetInt("p27", value); }
        }

        /// <summary>
        /// 训练荣誉抽奖-统计普通低级英雄池
        /// </summary>
        public int CastleTrainCampLowTotal
        {
            // The low and high pools each keep three ints (total, prize number, turn draw), on
            // "p28"–"p30" and "p31"–"p33". The two groups share no keys, so writing one pool
            // leaves the other untouched.
            get { return GetInt("p28", 0); }
            set { SetInt("p28", value); }
        }
        /// <summary>
        /// 训练荣誉抽奖-统计普通低级英雄池-奖品编号
        /// </summary>
        public int CastleTrainCampLowPrizeNum
        {
            get { return GetInt("p29", 0); }
            set { SetInt("p29", value); }
        }
        /// <summary>
        /// 训练荣誉抽奖-统计普通低级英雄池-该轮编号
        /// </summary>
        public int CastleTrainCampLowTurnDraw
        {
            get { return GetInt("p30", 0); }
            set { SetInt("p30", value); }
        }

        /// <summary>
        /// 训练荣誉抽奖-统计普通高级级英雄池
        /// </summary>
        public int CastleTrainCampHightTotal
        {
            get { return GetInt("p31", 0); }
            set { SetInt("p31", value); }
        }
        /// <summary>
        /// 训练荣誉抽奖-统计普通高级英雄池-奖品编号
        /// </summary>
        public int CastleTrainCampHightPrizeNum
        {
            get { return GetInt("p32", 0); }
            set { SetInt("p32", value); }
        }
        /// <summary>
        /// 训练荣誉抽奖-统计普通高级英雄池-该轮编号
        /// </summary>
        public int CastleTrainCampHightTurnDraw
        {
            get { return GetInt("p33", 0); }
            set { SetInt("p33", value); }
        }

        /// <summary>
        /// 宝箱抽奖记录，格式为：[key, offset] offset为1表示下次必出，为0表示正常处理
        /// </summary>
        public DData BoxRandomRecord
        {
            get { return GetData("p34"); }
            set { SetData("p34", value); }
        }

        /// <summary>
        /// 首充加会获得红人数额度 - 珍贵宝箱
        /// </summary>
        public int RewardBoardRedLimit
        {
            get { return GetInt("p35", 0); }
            set { SetInt("p35", value); }
        }

        /// <summary>
        /// 钻石宝箱的红人数额度 - 钻石宝箱
        /// </summary>
        public int RewardBoardRedDiamondLimit
        {
            get { return GetInt("p36", 0); }
            set { SetInt("p36", value); }
        }

        /// <summary>
        /// Static helper fields are initialized once per type before any instance is built, so the
        /// flag helpers below are ready when this constructor returns.
        /// </summary>
        public DrawInfo(DDomain domain, DData db) : base(domain, db, true, true)
        {
        }

        #region 圣像宝箱、遗物宝箱

        /// <summary>
        /// Shape-box flags on "0a"; the remnant-box flags use "0b", so the two sets never share
        /// bits.
        /// </summary>
        private static readonly BitFlagValue32 s_ShapeActive = new BitFlagValue32("0a", 1);

        public bool CheckShapeBoxFlag(int id)
        {
            return s_ShapeActive.Check(this, id);
        }

        /// <summary>
        /// Calls the helper's Set without a flag argument. There is no per-id clear, only
        /// ClearShapeBoxFlag.
        /// </summary>
        public void SetShapeBoxFlag(int id)
        {
            s_ShapeActive.Set(this, id);
        }

        /// <summary>
        /// Acts only through the "0a" helper, so remnant flags on "0b" are left as they are.
        /// </summary>
        public void ClearShapeBoxFlag()
        {
            s_ShapeActive.Reset(this, 1);
        }

        private static readonly BitFlagValue32 s_RemnantActive = new BitFlagValue32("0b", 1);

        public bool CheckRemnantBoxFlag(int id)
        {
            return s_RemnantActive.Check(this, id);
        }

        public void SetRemnantBoxFlag(int id)
        {
            s_RemnantActive.Set(this, id);
        }

        /// <summary>
        /// Mirrors ClearShapeBoxFlag but on the "0b" helper.
        /// </summary>
        public void ClearRemnantBoxFlag()
        {
            s_RemnantActive.Reset(this, 1);
        }

        #endregion

        /// <summary>
        /// Returns null when no wish table is stored or it has no entry for the race; otherwise it
        /// reads that entry as an int array. For race 3, the lookup key is "3".
        /// </summary>
        public int[] GetRaceWishs(int race)
        {
            var wishs = DrawWishs;
            // Guards against DrawWishs being null before ContainsKey is called on it.
            if (wishs != null)
            {
                var key = race.ToString();
                // Checking ContainsKey first means QueryIntArray is only called for keys that
                // exist.
                if (wishs.ContainsKey(key))
                {
                    return wishs.QueryIntArray(key, false);
                }
            }
            return null;
        }

        /// <summary>
        /// 砖石宝箱的砖石数量记录 - 钻石宝箱
        /// </summary>
        public int DiamondTotalTimes
        {
            // DiamondTotalTimes, DiamondNextGuardTimes and DiamondDrawTimes are three separate
            // counters on "p38" to "p40". They sit after the methods but are stored like every
            // other property.
            get { return GetInt("p38", 0); }
            set { SetInt("p38", value); }
        }

        public int DiamondNextGuardTimes
        {
            get { return GetInt("p39", 0); }
            set { SetInt("p39", value); }
        }

        public int DiamondDrawTimes
        {
            get { return GetInt("p40", 0); }
            set { SetInt("p40", value); }
        }
    }
}
