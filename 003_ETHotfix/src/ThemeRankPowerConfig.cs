/*
 * Loads the rank-reward table Theme/ThemeRankPowerConfig, one ThemeRankPowerConfig per row. Its
 * category derives from RankBonusConfigCategory rather than ThemeConfigCategory, binds the row
 * type to that file, and publishes itself through the static Instance after its base EndInit
 * completes. Each row overrides the Max and Min rank bounds declared by RankBonusConfig and adds
 * six reward id and count pairs. Every getter calls Initialize, which on the first read fills all
 * fourteen fields from QueryInt and then defers to RankBonusConfig.Initialize.
 */
using System;
using ETModel;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.Options;
using MongoDB.Bson.Serialization;
using MongoDB.Bson;
namespace ETHotfix
{
    [ConfigAttribute(1073742080)]
    public class ThemeRankPowerConfigCategory: RankBonusConfigCategory
    {
        /// <summary>
        /// Static and shared by all callers; each EndInit of this type overwrites it, and it stays
        /// null until the first one finishes.
        /// </summary>
        public static ThemeRankPowerConfigCategory Instance;

        public override System.Type ConfigType
        {
            get { return typeof (ThemeRankPowerConfig); }
        }
        public override string ConfigFile
        {
            get { return "Theme/ThemeRankPowerConfig"; }
        }
        public override void EndInit()
        {
            
            // The base end-of-load work comes first, so Instance is assigned only after it
            // returns; an exception there leaves Instance unchanged.
            base.EndInit();
            Instance = this;
        }
    }

    /// <summary> 武魂排行</summary>
    public class ThemeRankPowerConfig: RankBonusConfig
    {
        
        /// <summary> 开始排名</summary>
        protected int m_Max = default;
        /// <summary> 结束排名</summary>
        protected int m_Min = default;
        /// <summary> 奖励ID1</summary>
        protected int m_BonusId1 = default;
        /// <summary> 数量1</summary>
        protected int m_BonusNum1 = default;
        /// <summary> 奖励ID2</summary>
        protected int m_BonusId2 = default;
        /// <summary> 数量2</summary>
        protected int m_BonusNum2 = default;
        /// <summary> 奖励ID3</summary>
        protected int m_BonusId3 = default;
        /// <summary> 数量3</summary>
        protected int m_BonusNum3 = default;
        /// <summary> 奖励ID4</summary>
        protected int m_BonusId4 = default;
        /// <summary> 数量4</summary>
        protected int m_BonusNum4 = default;
        /// <summary> 奖励ID5</summary>
        protected int m_BonusId5 = default;
        /// <summary> 数量5</summary>
        protected int m_BonusNum5 = default;
        /// <summary> 奖励ID6</summary>
        protected int m_BonusId6 = default;
        /// <summary> 数量6</summary>
        protected int m_BonusNum6 = default;
		
        /// <summary>
        /// Overrides a RankBonusConfig member, so code that handles rank rows through the base type
        /// still gets this row's value, loaded on first access.
        /// </summary>
        public override int Max
        {
            get
            {
                Initialize();
                return m_Max;
            }
            protected set
            {
                m_Max = value;
            }
        }
		/// <summary> 结束排名 </summary>
        public override int Min
        {
            // Read in the same Initialize pass as Max, so the first access to either bound loads
            // both together with all the reward pairs.
            get
            {
                Initialize();
                return m_Min;
            }
            protected set
            {
                m_Min = value;
            }
        }
		/// <summary> 奖励ID1 </summary>
        public int BonusId1
        {
            // BonusId1 through BonusId6 and the matching BonusNum properties are not overrides, so
            // they can be read only through the ThemeRankPowerConfig type; pair N combines the id
            // in BonusIdN with the count in BonusNumN.
            get
            {
                Initialize();
                return m_BonusId1;
            }
            // The protected setters let only this class and subclasses write values. Initialize
            // assigns through them, and because they write the field directly they never trigger
            // another load.
            protected set
            {
                m_BonusId1 = value;
            }
        }
		/// <summary> 数量1 </summary>
        public int BonusNum1
        {
            get
            {
                Initialize();
                return m_BonusNum1;
            }
            protected set
            {
                m_BonusNum1 = value;
            }
        }
		/// <summary> 奖励ID2 </summary>
        public int BonusId2
        {
            get
            {
                Initialize();
                return m_BonusId2;
            }
            protected set
            {
                m_BonusId2 = value;
            }
        }
		/// <summary> 数量2 </summary>
        public int BonusNum2
        {
            get
            {
                Initialize();
                return m_BonusNum2;
            }
            protected set
            {
                m_BonusNum2 = value;
            }
        }
		/// <summary> 奖励ID3 </summary>
        public int BonusId3
        {
            get
            {
                Initialize();
                return m_BonusId3;
            }
            protected set
            {
                m_BonusId3 = value;
            }
        }
		/// <summary> 数量3 </summary>
        public int BonusNum3
        {
            get
            {
                Initialize();
                return m_BonusNum3;
            }
            protected set
            {
                m_BonusNum3 = value;
            }
        }
		/// <summary> 奖励ID4 </summary>
        public int BonusId4
        {
            get
            {
                Initialize();
                return m_BonusId4;
            }
            protected set
            {
                m_BonusId4 = value;
            }
        }
		/// <summary> 数量4 </summary>
        public int BonusNum4
        {
            get
            {
                Initialize();
                return m_BonusNum4;
            }
            protected set
            {
                m_BonusNum4 = value;
            }
        }
		/// <summary> 奖励ID5 </summary>
        public int BonusId5
        {
            get
            {
                Initialize();
                return m_BonusId5;
            }
            protected set
            {
                m_BonusId5 = value;
            }
        }
		/// <summary> 数量5 </summary>
        public int BonusNum5
        {
            get
            {
                Initialize();
                return m_BonusNum5;
            }
            protected set
            {
                m_BonusNum5 = value;
            }
        }
		/// <summary> 奖励ID6 </summary>
        public int BonusId6
        {
            get
            {
                Initialize();
                return m_BonusId6;
            }
            protected set
            {
                m_BonusId6 = value;
            }
        }
		/// <summary> 数量6 </summary>
        public int BonusNum6
        {
            get
            {
                Initialize();
                return m_BonusNum6;
            }
            protected set
            {
                m_BonusNum6 = value;
            }
        }

        /// <summary>
        /// Set to true because this row carries bonus columns, unlike the present-draw and
        /// red-packet rows, whose constructors set it false.
        /// </summary>
        public ThemeRankPowerConfig()
        {
            m_HasBonus = true;
        }

        /// <summary>
        /// Returns false and skips every query once m_Initialized is set. Otherwise it reads Max,
        /// Min and the six id and count pairs, fourteen QueryInt calls in all, before calling
        /// RankBonusConfig.Initialize. For example, the first read of BonusNum6 on a fresh row
        /// performs all fourteen queries, not just one.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            Max = QueryInt("Max");
            Min = QueryInt("Min");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            BonusId3 = QueryInt("BonusId3");
            BonusNum3 = QueryInt("BonusNum3");
            BonusId4 = QueryInt("BonusId4");
            BonusNum4 = QueryInt("BonusNum4");
            BonusId5 = QueryInt("BonusId5");
            BonusNum5 = QueryInt("BonusNum5");
            BonusId6 = QueryInt("BonusId6");
            BonusNum6 = QueryInt("BonusNum6");
            return base.Initialize();
        }
    }
}
