/*
 * Loads the CastlePeak daily reward rows and finds each row by an id packed as region * 10000 +
 * score, the same layout that CastlePeakConfig.BuildScore produces. Each row lazily reads its
 * region, score, bonus and FistDia values. Because the constructor turns bonus handling on,
 * BuildBonus turns the base bonus list into a DData array.
 */
using ETModel;
using System;

namespace ETHotfix
{
    [Config(PreLoadType.Preload)]
    public class CastlePeakDailyRewardConfigCategory : ACategory<CastlePeakDailyRewardConfig>
    {
        /// <summary>
        /// This is set in EndInit. GetConfig passes the packed key straight to Get, so for region 2
        /// and score 15 it asks for id 20015.
        /// </summary>
        public static CastlePeakDailyRewardConfigCategory Instance;

        // 根据赛区和分数值获取配置，分数值为某赛区的排名处指定人有的分数
        public CastlePeakDailyRewardConfig GetConfig(int region, int score)
        {
            // 配置时已经排好序，取巧下
            return Get(region * 10000 + score);
        }

        public override Type ConfigType { get { return typeof (CastlePeakDailyRewardConfig); } }

        public override string ConfigFile { get { return "CastlePeakDailyRewardConfig"; } }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    public class CastlePeakDailyRewardConfig : IConfig
    {
        protected DData[] m_BonusDatas;

        protected Int32 m_Region;

        protected Int32 m_Score;

        protected Int32 m_BonusId1;

        protected Int32 m_BonusNum1;

        protected Int32 m_BonusId2;

        protected Int32 m_BonusNum2;

        protected Int32 m_FistDia;

        /// <summary>
        /// The base builds m_BonusList first. This override then exports that list to DData only
        /// when m_HasBonus is set.
        /// </summary>
        protected override void BuildBonus()
        {
            base.BuildBonus();
            if (m_HasBonus)
            {
                m_BonusDatas = BonusInfo.Export(m_BonusList);
            }
        }

        public DData[] GetBonusList()
        {
            // Initialize is called first so that the row has been loaded before the bonus array is
            // read. If BuildBonus never filled the array, the result is null.
            Initialize();
            return m_BonusDatas;
        }

        public Int32 Region { get { Initialize(); return m_Region; } protected set { m_Region = value; } }

        public Int32 Score { get { Initialize(); return m_Score; } protected set { m_Score = value; } }

        public Int32 BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }

        public Int32 BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }

        public Int32 BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }

        public Int32 BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }

        public Int32 FistDia { get { Initialize(); return m_FistDia; } protected set { m_FistDia = value; } }

        /// <summary>
        /// Setting m_HasBonus to true here is what lets BuildBonus export m_BonusDatas for every
        /// row of this type.
        /// </summary>
        public CastlePeakDailyRewardConfig()
        {
            m_HasBonus = true;
        }

        /// <summary>
        /// Reads the seven fields once. A second call returns false and leaves the cached values as
        /// they are.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized) return false;

            Region = QueryInt("Region");
            Score = QueryInt("Score");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            FistDia = QueryInt("FistDia");

            return base.Initialize();
        }
    }
}
