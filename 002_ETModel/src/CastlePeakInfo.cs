namespace ETModel
{
    /// <summary>
    /// 城堡山
    /// </summary>
    public class CastlePeakInfo : IRoleObject
    {
        /// <summary>
        /// Record key for this feature; changing it detaches existing saved data.
        /// </summary>
        public override string DataKey { get { return "castlepeak"; } }
        /// <summary>
        /// Three separate flag sets under keys 0a, 0b and 0c keep worship, region and task claims
        /// from sharing bits.
        /// </summary>
        private static readonly BitFlagValue32 s_WorshipFlags = new BitFlagValue32("0a");
        private static readonly BitFlagValue32 s_RegionFlags = new BitFlagValue32("0b");
        private static readonly BitFlagValue32 s_TaskFlags = new BitFlagValue32("0c");

        /// <summary>
        /// 神射手，掷弹兵，冥刃，王牌飞行员的次数
        /// </summary>
        public int GodBattleCount { get => GetInt("p1"); set => SetInt("p1", value); }

        /// <summary>
        /// 神射手，掷弹兵，冥刃，王牌飞行员的购买次数
        /// </summary>
        public int GodBuyBattle { get => GetInt("p2"); set => SetInt("p2", value); }


        /// <summary>
        /// 冠军崇拜砸蛋次数
        /// </summary>
        public int God { get => GetInt("p3"); set => SetInt("p3", value); }


        /// <summary>
        /// 壁垒区域最高进度
        /// </summary>
        public int Region { get => GetInt("p4", 1); set => CompareSetInt("p4", value, 1); }

        /// <summary>
        /// 壁垒积分
        /// </summary>
        public int Score { get => GetInt("p5"); set => CompareSetInt("p5", value); }

        /// <summary>
        /// 壁垒挑战次数
        /// </summary>
        public int BattleCount { get => GetInt("p6"); set => SetInt("p6", value); }


        /// <summary>
        /// 当前称号
        /// </summary>
        public int GodRank { get => GetInt("p7"); set => SetInt("p7", value); }

        /// <summary>
        /// 神射手，掷弹兵，冥刃，王牌飞行员的历史最高分
        /// </summary>
        public int MaxGodScore { get => GetInt("p8"); set => SetInt("p8", value); }


        /// <summary>
        /// 当前称号持有时间
        /// </summary>
        public int GodHost { get => GetInt("p9"); set => SetInt("p9", value); }


        /// <summary>
        /// 彩蛋砸蛋次数
        /// </summary>
        public int GodCookie { get => GetInt("p10"); set => SetInt("p10", value); }

        /// <summary>
        /// 历史最高分数
        /// </summary>
        public int MaxScore { get => GetInt("ms"); set => SetInt("ms", value); }

        /// <summary>
        /// 设置膜拜
        /// </summary>
        /// <param name="index">膜拜位置</param>
        public void SetWorship(int index)
        {
            s_WorshipFlags.Set(this, index, true);
        }

        /// <summary>
        /// 检测膜拜
        /// </summary>
        /// <param name="index">膜拜位置</param>
        public bool CheckWorship(int index)
        {
            return s_WorshipFlags.Check(this, index);
        }

        /// <summary>
        /// 清除膜拜
        /// </summary>
        public void ClearWorship(int maxNo = 30)
        {
            // Clears worship slots up to maxNo, 30 unless given; slots past that bound keep their
            // flags.
            s_WorshipFlags.Clear(this, maxNo);
        }

        /// <summary>
        /// 设置壁垒科技领取
        /// </summary>
        /// <param name="index">玩家城堡ID*100+科技序号</param>
        public void SetRegionReward(int index)
        {
            // The index packs castle id and tech number, for example castle 3 tech 5 gives 305;
            // tech numbers must stay under 100.
            s_RegionFlags.Set(this, index, true);
        }

        /// <summary>
        /// 检测壁垒科技领取
        /// </summary>
        /// <param name="index">玩家城堡ID*100+科技序号</param>
        public bool CheckRegionReward(int index)
        {
            return s_RegionFlags.Check(this, index);
        }

        /// <summary>
        /// 设置每日任务领取
        /// </summary>
        /// <param name="index">任务ID</param>
        public void SetTaskReward(int index)
        {
            s_TaskFlags.Set(this, index, true);
        }

        /// <summary>
        /// 检测每日任务领取
        /// </summary>
        /// <param name="index">任务ID</param>
        public bool CheckTaskReward(int index)
        {
            return s_TaskFlags.Check(this, index);
        }

        public CastlePeakInfo(DDomain domain, DData db) : base(domain, db, true) { }
    }
}
