/*
 * Loads the CastlePeak robot rows, keyed by region * 10000 + score, each giving a battle id and a
 * power value. The category's helpers return 0 for a missing row instead of null. GetBattleData
 * turns a row's battle id into team data through LevelHelper.
 */
using ETModel;
using System;

namespace ETHotfix
{
    [Config(PreLoadType.Preload)]
    public class CastlePeakRobotConfigCategory : ACategory<CastlePeakRobotConfig>
    {
        public static CastlePeakRobotConfigCategory Instance;

        public CastlePeakRobotConfig GetConfig(int region, int score)
        {
            // This is the same packing as the reward table, so region 4 and score 12 look up id
            // 40012.
            return Get(region * 10000 + score);
        }

        public int GetBattleId(int region, int score)
        {
            // Returns 0 when no row exists for the region and score, and the row's Battle value
            // otherwise.
            var config = GetConfig(region, score);
            if (config != null)
            {
                return config.Battle;
            }

            return 0;
        }

        /// <summary>
        /// Returns 0 when the row is missing, and the row's Power value otherwise.
        /// </summary>
        public int GetPower(int region, int score)
        {
            var config = GetConfig(region, score);
            if (config != null)
            {
                return config.Power;
            }

            return 0;
        }

        public int GetGodRegionPower(int score)
        {
            // Always looks in region 7, so only the score varies.
            return GetPower(7, score);
        }

        public DData GetBattleData(int region, int score)
        {
            // If the row is missing, battleId is 0 and the lookup goes ahead with that value.
            // LevelHelper finds the level under the fixed level id 105000, and the result is its
            // team data, or null when no level matches.
            var battleId = GetBattleId(region, score);
            var battleLevelId = 105000;
            var level = SingleComponent<LevelHelper>.Instance.GetLevel(battleLevelId, battleId);
            if (level != null)
            {
                return SingleComponent<LevelHelper>.Instance.GetLevelTeam(level);
            }

            return null;
        }

        public override Type ConfigType
        {
            get
            {
                return typeof(CastlePeakRobotConfig);
            }
        }

        public override string ConfigFile
        {
            get
            {
                return "CastlePeakRobotConfig";
            }
        }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    public class CastlePeakRobotConfig : IConfig
    {
        protected int m_Region;

        protected int m_Score;

        protected int m_Battle;

        protected int m_Power;

        public int Region
        {
            get
            {
                Initialize();
                return m_Region;
            }
            protected set
            {
                m_Region = value;
            }
        }

        public int Score
        {
            get
            {
                Initialize();
                return m_Score;
            }
            protected set
            {
                m_Score = value;
            }
        }

        public int Battle
        {
            get
            {
                Initialize();
                return m_Battle;
            }
            protected set
            {
                m_Battle = value;
            }
        }

        public int Power
        {
            get
            {
                Initialize();
                return m_Power;
            }
            protected set
            {
                m_Power = value;
            }
        }

        public CastlePeakRobotConfig()
        {
            m_HasBonus = false;
        }
        /// <summary>
        /// The first access loads all four fields together. Later calls return false without
        /// querying again.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized) return false;
            Region = QueryInt("Region");
            Score = QueryInt("Score");
            Battle = QueryInt("Battle");
            Power = QueryInt("Power");
            return base.Initialize();
        }
    }
}
