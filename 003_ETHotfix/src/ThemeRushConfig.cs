/*
 * Loads a theme rush table from Theme/ThemeRushConfig, one ThemeRushConfig per row. The category
 * binds that row type to the file and, after base EndInit, exposes itself through the static
 * Instance. Each row overrides the ThemeConfig members Loops, No and Cond and adds three reward id
 * and count pairs. Every getter calls Initialize, which on the first read fills all nine fields
 * with QueryInt and then hands off to ThemeConfig.Initialize.
 */
using System;
using ETModel;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.Options;
using MongoDB.Bson.Serialization;
using MongoDB.Bson;
namespace ETHotfix
{
    [ConfigAttribute(-1073741568)]
    public class ThemeRushConfigCategory: ThemeConfigCategory
    {
        /// <summary>
        /// Static field overwritten by each EndInit; null until a category of this type has
        /// finished loading.
        /// </summary>
        public static ThemeRushConfigCategory Instance;

        public override System.Type ConfigType
        {
            get { return typeof (ThemeRushConfig); }
        }
        public override string ConfigFile
        {
            get { return "Theme/ThemeRushConfig"; }
        }
        public override void EndInit()
        {
            
            // base.EndInit runs first, so Instance is never assigned if the base load throws.
            base.EndInit();
            Instance = this;
        }
    }

    /// <summary> 宝珠冲锋活动</summary>
    public class ThemeRushConfig: ThemeConfig
    {
        
        /// <summary> 查询几轮</summary>
        protected int m_Loops = default;
        /// <summary> 编号，唯一</summary>
        protected int m_No = default;
        /// <summary> 任务条件（充值数）</summary>
        protected int m_Cond = default;
        /// <summary> 物品Id1</summary>
        protected int m_BonusId1 = default;
        /// <summary> 物品Num1</summary>
        protected int m_BonusNum1 = default;
        /// <summary> 物品Id2</summary>
        protected int m_BonusId2 = default;
        /// <summary> 物品Num2</summary>
        protected int m_BonusNum2 = default;
        /// <summary> 物品Id3</summary>
        protected int m_BonusId3 = default;
        /// <summary> 物品Num3</summary>
        protected int m_BonusNum3 = default;
		
        public override int Loops
        {
            get
            {
                Initialize();
                return m_Loops;
            }
            protected set
            {
                m_Loops = value;
            }
        }
        public override int No
        {
            get
            {
                Initialize();
                return m_No;
            }
            protected set
            {
                m_No = value;
            }
        }
		/// <summary> 任务条件（充值数） </summary>
        public override int Cond
        {
            // An override, so code that handles rows as ThemeConfig reads this row's threshold;
            // the field comment ties it to a recharge amount.
            get
            {
                Initialize();
                return m_Cond;
            }
            protected set
            {
                m_Cond = value;
            }
        }
		/// <summary> 物品Id1 </summary>
        public int BonusId1
        {
            // The three id and count pairs are new members, not overrides, so only code typed as
            // ThemeRushConfig can read them; BonusIdN pairs with BonusNumN.
            get
            {
                Initialize();
                return m_BonusId1;
            }
            // The setter writes only the field. Because Initialize assigns through it, no getter
            // runs during loading and nothing recurses.
            protected set
            {
                m_BonusId1 = value;
            }
        }
		/// <summary> 物品Num1 </summary>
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
		/// <summary> 物品Id2 </summary>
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
		/// <summary> 物品Num2 </summary>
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
		/// <summary> 物品Id3 </summary>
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
		/// <summary> 物品Num3 </summary>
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

        public ThemeRushConfig()
        {
            // True because rows of this type declare bonus pairs.
            m_HasBonus = true;
        }

        /// <summary>
        /// Returns false immediately once m_Initialized is set. Otherwise it makes nine QueryInt
        /// calls, Loops first and BonusNum3 last. For example, the first read of BonusId2 on a
        /// fresh row triggers all nine, and later reads return the stored field.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            Loops = QueryInt("Loops");
            No = QueryInt("No");
            Cond = QueryInt("Cond");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            BonusId3 = QueryInt("BonusId3");
            BonusNum3 = QueryInt("BonusNum3");
            return base.Initialize();
        }
    }
}
