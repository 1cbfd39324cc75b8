// ReSharper disable ConvertToNullCoalescingCompoundAssignment
#pragma warning disable CS1591
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
    /// Category of score rows that OnInitialized splits into a low and a high track by IsLow and
    /// groups by Storey. GetConfigs and GetMaxStorey only read these tables, so OnInitialized must
    /// have run first.
    /// </summary>
    [ETModel.Config(-1073741568)]
    public class CastleTrainCampScoreConfigCategory: ETModel.ACategory<CastleTrainCampScoreConfig>
    {
        /// <summary>
        /// Low-track rows keyed by Storey. Each list keeps rows in the order dict enumerates them.
        /// GetConfigs hands these lists out directly, so a caller that changes one changes the
        /// cache.
        /// </summary>
        Dictionary<int, List<CastleTrainCampScoreConfig>> m_Low;
        /// <summary>
        /// Same grouping as m_Low, for rows whose IsLow is false.
        /// </summary>
        Dictionary<int, List<CastleTrainCampScoreConfig>> m_Hight;

        /// <summary>
        /// Highest Storey seen among low rows. It starts at 0, so it stays 0 when there are no low
        /// rows or when every low storey is zero or negative.
        /// </summary>
        int m_LowMaxStorey;
        int m_HightMaxStorey;

        /// <summary>
        /// Rebuilds both tables from scratch after the base category has loaded dict. For example,
        /// low rows at storeys 1, 1, 2 and 5 give m_Low the keys 1, 2 and 5, with two rows in the
        /// storey-1 list, and set m_LowMaxStorey to 5.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Low = new Dictionary<int, List<CastleTrainCampScoreConfig>>();
            m_Hight = new Dictionary<int, List<CastleTrainCampScoreConfig>>();
            // Reset here so that a second initialization does not keep a maximum from earlier
            // data.
            m_LowMaxStorey = 0;
            m_HightMaxStorey = 0;
            dict.Foreach
            (
                (key, value) =>
                {
                    if (value.IsLow)
                    {
                        if (!m_Low.ContainsKey(value.Storey))
                        {
                            m_Low.Add(value.Storey, new List<CastleTrainCampScoreConfig>(4));
                        }
                        m_Low[value.Storey].Add(value);
                        if (m_LowMaxStorey < value.Storey)
                        {
                            m_LowMaxStorey = value.Storey;
                        }
                    }
                    else
                    {
                        if (!m_Hight.ContainsKey(value.Storey))
                        {
                            m_Hight.Add(value.Storey, new List<CastleTrainCampScoreConfig>(4));
                        }
                        m_Hight[value.Storey].Add(value);
                        if (m_HightMaxStorey < value.Storey)
                        {
                            m_HightMaxStorey = value.Storey;
                        }
                    }
                }
            );
        }

        /// <summary>
        /// Returns the rows of the given storey on the chosen track, or the rows of that track's
        /// highest storey when the storey has no entry. With low storeys 1, 2 and 5, asking for 3
        /// or for 9 returns the storey-5 list, not the nearest lower one. A track with no rows
        /// makes the indexer throw KeyNotFoundException.
        /// </summary>
        public List<CastleTrainCampScoreConfig> GetConfigs(int storey, bool isLow)
        {
            if (isLow)
            {
                if (m_Low.ContainsKey(storey))
                {
                    return m_Low[storey];
                }
                return m_Low[m_LowMaxStorey];
            }
            else 
            {
                if (m_Hight.ContainsKey(storey))
                {
                    return m_Hight[storey];
                }
                return m_Hight[m_HightMaxStorey];
            }
        }

        /// <summary>
        /// Highest storey of the track as recorded by OnInitialized, or 0 if no row was seen.
        /// </summary>
        public int GetMaxStorey(bool isLow) => isLow ? m_LowMaxStorey : m_HightMaxStorey;

        public override Type ConfigType => typeof(CastleTrainCampScoreConfig);
        public override string ConfigFile => "CastleTrainCampScoreConfig";

        #region 单例模式
        public static CastleTrainCampScoreConfigCategory Instance;

        /// <summary>
        /// Publishes this instance through the static Instance only after base.EndInit has
        /// finished. A later category instance that reaches EndInit replaces it.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
        #endregion


    }

    /// <summary>
    /// One score row. Each getter calls Initialize first, so columns are read from the row data on
    /// first access rather than at construction.
    /// </summary>
    public class CastleTrainCampScoreConfig: ETModel.IConfig
    {
        #region 属性
        /// <summary>
        /// 高低层
        /// </summary>
        public bool IsLow
        { 
            get 
            {
                Initialize();
                return m_IsLow;
            }
            protected set => m_IsLow = value;
        }
        /// <summary>
        /// 楼层
        /// </summary>
        public int Storey
        { 
            get 
            {
                Initialize();
                return m_Storey;
            }
            protected set => m_Storey = value;
        }
        /// <summary>
        /// 序号
        /// </summary>
        public int No
        { 
            get 
            {
                Initialize();
                return m_No;
            }
            protected set => m_No = value;
        }
        /// <summary>
        /// 积分
        /// </summary>
        public int Score
        { 
            get 
            {
                Initialize();
                return m_Score;
            }
            protected set => m_Score = value;
        }
        /// <summary>
        /// 是否隐藏奖励
        /// </summary>
        public bool IsFinal
        { 
            get 
            {
                Initialize();
                return m_IsFinal;
            }
            protected set => m_IsFinal = value;
        }
        /// <summary>
        /// 奖励物品Id
        /// </summary>
        public int BonusId1
        { 
            get 
            {
                Initialize();
                return m_BonusId1;
            }
            protected set => m_BonusId1 = value;
        }
        /// <summary>
        /// 奖励物品数量
        /// </summary>
        public int BonusNum1
        { 
            get 
            {
                Initialize();
                return m_BonusNum1;
            }
            protected set => m_BonusNum1 = value;
        }
        #endregion

        #region 变量
        protected bool m_IsLow;
        protected int m_Storey;
        protected int m_No;
        protected int m_Score;
        protected bool m_IsFinal;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        #endregion

        public CastleTrainCampScoreConfig():base()
        {
            m_HasBonus = true;
        }

        /// <summary>
        /// Reads every column into its field once; the m_Initialized guard makes repeated getter
        /// calls return false at once. The assignments go through the protected setters, which
        /// write fields without calling Initialize, so there is no recursion.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            {
                IsLow = QueryBoolean("IsLow");
                Storey = QueryInt("Storey");
                No = QueryInt("No");
                Score = QueryInt("Score");
                IsFinal = QueryBoolean("IsFinal");
                BonusId1 = QueryInt("BonusId1");
                BonusNum1 = QueryInt("BonusNum1");
            }
            return base.Initialize();
        }
    }
}
