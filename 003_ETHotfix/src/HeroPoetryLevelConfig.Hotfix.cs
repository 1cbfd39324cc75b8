/*
 * Defines one level of a hero poetry stage, identified by MaxId, ChapterId and LevelId, with a
 * battle id, two plot ids, a map and two bonus id and count pairs. IsCanBattle decides from the
 * player's clearance bits whether the level may be fought. The first level of chapter 1 is open
 * only while it is uncleared. The first level of a later chapter needs the last level of the
 * previous chapter cleared. Any other level needs the level just before it cleared. Fields are
 * read lazily: each getter calls Initialize, which fills all eleven values on its first call.
 */
using ETModel;

namespace ETHotfix
{
    public partial class HeroPoetryLevelConfig : IConfig
    {
        /// <summary>
        /// 是否可以挑战关卡
        /// </summary>
        /// <param name="player"></param>
        /// <returns></returns>
        public bool IsCanBattle(Player player)
        {
            // For chapter 3 level 1, the previous chapter's list comes from
            // HeroPoetryLevelConfigCategory and its last entry's LevelId is checked. For chapter 3
            // level 4, level 3 of chapter 3 is checked.
            if (LevelId == 1)
            {
                // This branch only tests the level's own clearance bit, so it turns false once the
                // level is cleared. It does not check whether the stage itself is unlocked.
                if (ChapterId == 1)
                {
                    //当前能挑战
                    return !player.HeroPoetryInfo.CheckClearanceBit(MaxId, ChapterId, LevelId);
                }
                //检查章节是否通关
                var cconfigs = HeroPoetryLevelConfigCategory.Instance.GetConfigs(MaxId, ChapterId - 1);
                // If the data has no previous chapter, the level stays locked.
                if (cconfigs.Count == 0) { return false; }
                // Relies on the previous chapter's list ending with that chapter's final level, in
                // the order the category added the rows.
                return player.HeroPoetryInfo.CheckClearanceBit(MaxId, ChapterId - 1, cconfigs[cconfigs.Count - 1].LevelId);
            }
            else
            {
                // A level that is already cleared still returns true here as long as its
                // predecessor is cleared.
                return player.HeroPoetryInfo.CheckClearanceBit(MaxId, ChapterId, LevelId - 1);
            }
        }
    }

    public partial class HeroPoetryLevelConfig
    {
        /// <summary>
        /// 英雄PVEID
        /// </summary>
        public int MaxId
        {
            get
            {
                Initialize();
                return m_MaxId;
            }
            protected set { this.m_MaxId = value; }
        }

        /// <summary>
        /// 章节ID
        /// </summary>
        public int ChapterId
        {
            get
            {
                Initialize();
                return m_ChapterId;
            }
            protected set { this.m_ChapterId = value; }
        }

        /// <summary>
        /// 关卡ID
        /// </summary>
        public int LevelId
        {
            get
            {
                Initialize();
                return m_LevelId;
            }
            protected set { this.m_LevelId = value; }
        }

        /// <summary>
        /// 挑战关卡扣除的ID
        /// </summary>
        public int BattleId
        {
            get
            {
                Initialize();
                return m_BattleId;
            }
            protected set { this.m_BattleId = value; }
        }

        /// <summary>
        /// 对话1
        /// </summary>
        public int PlotId1
        {
            get
            {
                Initialize();
                return m_PlotId1;
            }
            protected set { this.m_PlotId1 = value; }
        }

        /// <summary>
        /// 对话2
        /// </summary>
        public int PlotId2
        {
            get
            {
                Initialize();
                return m_PlotId2;
            }
            protected set { this.m_PlotId2 = value; }
        }

        /// <summary>
        /// 关卡小地图
        /// </summary>
        public int Map
        {
            get
            {
                Initialize();
                return m_Map;
            }
            protected set { this.m_Map = value; }
        }

        /// <summary>
        /// 奖励ID1
        /// </summary>
        public int BonusId1
        {
            get
            {
                Initialize();
                return m_BonusId1;
            }
            protected set { this.m_BonusId1 = value; }
        }

        /// <summary>
        /// 奖励数量1
        /// </summary>
        public int BonusNum1
        {
            get
            {
                Initialize();
                return m_BonusNum1;
            }
            protected set { this.m_BonusNum1 = value; }
        }

        /// <summary>
        /// 奖励ID2
        /// </summary>
        public int BonusId2
        {
            get
            {
                Initialize();
                return m_BonusId2;
            }
            protected set { this.m_BonusId2 = value; }
        }

        /// <summary>
        /// 奖励数量2
        /// </summary>
        public int BonusNum2
        {
            get
            {
                Initialize();
                return m_BonusNum2;
            }
            protected set { this.m_BonusNum2 = value; }
        }

        protected int m_MaxId;
        protected int m_ChapterId;
        protected int m_LevelId;
        protected int m_BattleId;
        protected int m_PlotId1;
        protected int m_PlotId2;
        protected int m_Map;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;

        /// <summary>
        /// Rows of this type are flagged as carrying a bonus.
        /// </summary>
        public HeroPoetryLevelConfig()
        {
            m_HasBonus = true;
        }

        /// <summary>
        /// Returns false on later calls. The first call fills all eleven fields through the setters
        /// and returns the base result.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            this.MaxId = this.QueryInt("MaxId");
            this.ChapterId = this.QueryInt("ChapterId");
            this.LevelId = this.QueryInt("LevelId");
            this.BattleId = this.QueryInt("BattleId");
            this.PlotId1 = this.QueryInt("PlotId1");
            this.PlotId2 = this.QueryInt("PlotId2");
            this.Map = this.QueryInt("Map");
            this.BonusId1 = this.QueryInt("BonusId1");
            this.BonusNum1 = this.QueryInt("BonusNum1");
            this.BonusId2 = this.QueryInt("BonusId2");
            this.BonusNum2 = this.QueryInt("BonusNum2");
            return base.Initialize();
        }
    }
}
