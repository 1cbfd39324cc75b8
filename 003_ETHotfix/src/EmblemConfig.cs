/*
 * Holds one row of the emblem table and exposes its columns as properties that load themselves on
 * first read, plus helpers that look up the emblem's cost through EmblemCostConfigCategory. Every
 * getter calls Initialize. On its first call Initialize pulls each column from the row with the
 * typed Query helpers and stores it through the protected setters. After that, Initialize returns
 * false at once and the getters just return the stored fields. Cost lookups key on this config's
 * Id and an amount, so EmblemCostConfigCategory.Instance must already be set when they run.
 */
namespace ETHotfix
{
    using System.Collections.Generic;
    using ETModel;
    public class EmblemConfig : IConfig
    {
        public const int DefaultCommon = 1450;
        public const int DefaultHoly = 1460;

        #region Field

        /// <summary>
        /// 徽章名称
        /// </summary>
        protected string m_Name;
        protected int m_Quality;
        /// <summary>
        /// 徽章类型
        /// </summary>
        protected ETModel.EmblemType m_EmblemType;
        /// <summary>
        /// 技能等级
        /// </summary>
        protected int m_SkillLv;
        /// <summary>
        /// 分解价格
        /// </summary>
        protected int m_DecomposeCoin;
        /// <summary>
        /// 技能数量
        /// </summary>
        protected int m_SkillCount;
        /// <summary>
        /// 幸运值
        /// </summary>
        protected int m_Lucky;
        /// <summary>
        /// 售卖价格
        /// </summary>
        protected int m_Coin;
        /// <summary>
        /// 属性1
        /// </summary>
        protected string m_Attr1;
        /// <summary>
        /// 属性值1
        /// </summary>
        protected Fix64 m_AttrValue1;
        /// <summary>
        /// 属性2
        /// </summary>
        protected string m_Attr2;
        /// <summary>
        /// 属性额外增加
        /// </summary>
        protected Fix64 m_AttrValue2;
        /// <summary>
        /// 属性3
        /// </summary>
        protected string m_Attr3;
        /// <summary>
        /// 属性额外增加
        /// </summary>
        protected Fix64 m_AttrValue3;
        #endregion
        #region 自定义接口
        /// <summary>
        /// Shorthand for the cost of a single unit: GetCost() is GetCost(1), which returns the
        /// CostItems list of GetCostConfig(1).
        /// </summary>
        public List<(int, int)> GetCost()
        {
            return GetCost(1);
        }
        /// <summary>
        /// Returns the whole cost config for an amount of 1, for callers that need more than its
        /// CostItems.
        /// </summary>
        public EmblemCostConfig GetCostConfig()
        {
            return GetCostConfig(1);
        }
        /// <summary>
        /// Returns only the CostItems list of (int, int) pairs from the cost config for this Id and
        /// this amount.
        /// </summary>
        public List<(int, int)> GetCost(int amount)
        {
            return GetCostConfig(amount).CostItems;
        }

        /// <summary>
        /// Every cost helper above ends here. The lookup goes to the shared
        /// EmblemCostConfigCategory instance with this emblem's Id, so the result depends on that
        /// category having been set up first.
        /// </summary>
        public EmblemCostConfig GetCostConfig(int amount)
        {
            return EmblemCostConfigCategory.Instance.GetCostConfig(this.Id, amount);
        }

        /// <summary>
        /// When the category has no group config for this Id, the null-conditional yields null and
        /// ?? turns it into 0, so callers get 0 rather than an exception.
        /// </summary>
        public int GetMaxMatCount() => EmblemCostConfigCategory.Instance.GetGroupConfig(this.Id)?.MaxCount ?? 0;
        #endregion

        #region Property

        /// <summary>
        /// 徽章名称
        /// </summary>
        public string Name
        {
            // Reading Name triggers the one-time load of every column, not just Name; the same
            // holds for each getter below.
            get
            {
                this.Initialize();
                return this.m_Name;
            }
            // Protected, so only Initialize and subclasses write the field; the setter does not
            // call Initialize, which keeps the load from recursing.
            protected set
            {
                this.m_Name = value;
            }
        }
        public int Quality
        {
            get
            {
                this.Initialize();
                return this.m_Quality;
            }
            protected set
            {
                this.m_Quality = value;
            }
        }
        /// <summary>
        /// 徽章类型
        /// </summary>
        public ETModel.EmblemType EmblemType
        {
            get
            {
                this.Initialize();
                return this.m_EmblemType;
            }
            protected set
            {
                this.m_EmblemType = value;
            }
        }
        /// <summary>
        /// 技能等级
        /// </summary>
        public int SkillLv
        {
            get
            {
                this.Initialize();
                return this.m_SkillLv;
            }
            protected set
            {
                this.m_SkillLv = value;
            }
        }
        /// <summary>
        /// 分解价格
        /// </summary>
        public int DecomposeCoin
        {
            get
            {
                this.Initialize();
                return this.m_DecomposeCoin;
            }
            protected set
            {
                this.m_DecomposeCoin = value;
            }
        }
        /// <summary>
        /// 技能数量
        /// </summary>
        public int SkillCount
        {
            get
            {
                this.Initialize();
                return this.m_SkillCount;
            }
            protected set
            {
                this.m_SkillCount = value;
            }
        }
        /// <summary>
        /// 幸运值
        /// </summary>
        public int Lucky
        {
            get
            {
                this.Initialize();
                return this.m_Lucky;
            }
            protected set
            {
                this.m_Lucky = value;
            }
        }
        /// <summary>
        /// 售卖价格
        /// </summary>
        public int Coin
        {
            get
            {
                this.Initialize();
                return this.m_Coin;
            }
            protected set
            {
                this.m_Coin = value;
            }
        }
        /// <summary>
        /// 属性1
        /// </summary>
        public string Attr1
        {
            get
            {
                this.Initialize();
                return this.m_Attr1;
            }
            protected set
            {
                this.m_Attr1 = value;
            }
        }
        /// <summary>
        /// 属性值1
        /// </summary>
        public Fix64 AttrValue1
        {
            get
            {
                this.Initialize();
                return this.m_AttrValue1;
            }
            protected set
            {
                this.m_AttrValue1 = value;
            }
        }
        /// <summary>
        /// 属性2
        /// </summary>
        public string Attr2
        {
            get
            {
                this.Initialize();
                return this.m_Attr2;
            }
            protected set
            {
                this.m_Attr2 = value;
            }
        }
        /// <summary>
        /// 属性额外增加
        /// </summary>
        public Fix64 AttrValue2
        {
            get
            {
                this.Initialize();
                return this.m_AttrValue2;
            }
            protected set
            {
                this.m_AttrValue2 = value;
            }
        }
        /// <summary>
        /// 属性3
        /// </summary>
        public string Attr3
        {
            get
            {
                this.Initialize();
                return this.m_Attr3;
            }
            protected set
            {
                this.m_Attr3 = value;
            }
        }
        /// <summary>
        /// 属性额外增加
        /// </summary>
        public Fix64 AttrValue3
        {
            get
            {
                this.Initialize();
                return this.m_AttrValue3;
            }
            protected set
            {
                this.m_AttrValue3 = value;
            }
        }
        #endregion

        /// <summary>
        /// The constructor only clears m_HasBonus; no column is read until a property getter or
        /// Initialize runs.
        /// </summary>
        public EmblemConfig()
        {
			m_HasBonus = false;
        }

        /// <summary>
        /// Loads every column in one pass on the first call; later calls see m_Initialized and
        /// return false without querying again.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }

            // Each value goes through its protected setter, which writes the backing field
            // directly, so these assignments never call back into Initialize.
            this.Name = this.QueryString("Name");
            this.Quality = this.QueryInt("Quality");
            // EmblemType is parsed from its column into the ETModel.EmblemType enum by QueryEnum
            // rather than read as an int.
            this.EmblemType = this.QueryEnum<ETModel.EmblemType>("EmblemType");
            this.SkillLv = this.QueryInt("SkillLv");
            this.DecomposeCoin = this.QueryInt("DecomposeCoin");
            this.SkillCount = this.QueryInt("SkillCount");
            this.Lucky = this.QueryInt("Lucky");
            this.Coin = this.QueryInt("Coin");
            this.Attr1 = this.QueryString("Attr1");
            // The three attribute values use QueryFix64, so they hold Fix64 numbers, while the
            // attribute names beside them are strings.
            this.AttrValue1 = this.QueryFix64("AttrValue1");
            this.Attr2 = this.QueryString("Attr2");
            this.AttrValue2 = this.QueryFix64("AttrValue2");
            this.Attr3 = this.QueryString("Attr3");
            this.AttrValue3 = this.QueryFix64("AttrValue3");

            // On a first call, the value returned is whatever the base Initialize returns after
            // all fields are set.
            return base.Initialize();
        }
    }

    /// <summary>
    /// Plain int constants rather than an enum, so they compare directly against int reset-type
    /// values: Common is 0, Rare 1, Epic 2.
    /// </summary>
    public class EmblemResetType
    {
        public const int Common = 0;
        public const int Rare = 1;
        public const int Epic = 2;
    }
}
