// ReSharper disable ConvertToNullCoalescingCompoundAssignment
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Maps each condition name to its requirement type and ignores rows marked NoUse.
    /// GetCollectionCondition is the only reader of the map.
    /// </summary>
    [Config(-1073741568)]
    public class CollectionConditionConfigCategory: ACategory<CollectionConditionConfig>
    {

        #region 单例模式
        public static CollectionConditionConfigCategory Instance;

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
        #endregion

        private Dictionary<string, int> m_ConditionConfigs;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_ConditionConfigs = new Dictionary<string, int>();
            
            dict.Foreach
            (
                (key, value) =>
                {
                    if (value.NoUse)
                    {
                        return;
                    } 
                    // The first usable row for a condition wins; later rows with the same
                    // Condition are ignored rather than causing an exception.
                    if (!m_ConditionConfigs.ContainsKey(value.Condition))
                    {
                        m_ConditionConfigs.Add(value.Condition, value.RequireType);
                    }
                }
            );
        }

        /// <summary>
        /// Casts the stored int to GlobalAttrRequire without checking that it is a defined member,
        /// and returns None for an unknown condition. A null condition makes ContainsKey throw
        /// ArgumentNullException.
        /// </summary>
        public GlobalAttrRequire GetCollectionCondition(string condition) => m_ConditionConfigs.ContainsKey(condition) ? (GlobalAttrRequire)m_ConditionConfigs[condition] : GlobalAttrRequire.None;

        #region IConfigContainer
        public override Type ConfigType => typeof(CollectionConditionConfig);
        public override string ConfigFile => "Collection/CollectionConditionConfig";

        
        #endregion
    }

    /// <summary>
    /// One row pairing a Condition string with an integer RequireType and a NoUse flag, each loaded
    /// on first getter access.
    /// </summary>
    public class CollectionConditionConfig: IConfig
    {

        #region 属性
        public string Condition
        { 
            get
            {
                Initialize();
                return m_Condition;
            }
            protected set => m_Condition = value;
        }
        public int RequireType
        { 
            get
            {
                Initialize();
                return m_RequireType;
            }
            protected set => m_RequireType = value;
        }
        public bool NoUse
        { 
            get
            {
                Initialize();
                return m_NoUse;
            }
            protected set => m_NoUse = value;
        }
        #endregion

        #region 变量
        protected string m_Condition;
        protected int m_RequireType;
        protected bool m_NoUse;
        #endregion

        public CollectionConditionConfig():base()
        {
            m_HasBonus = false;
        }

        /// <summary>
        /// Reads the three columns once, guarded by m_Initialized.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            {
                Condition = QueryString("Condition");
                RequireType = QueryInt("RequireType");
                NoUse = QueryBoolean("NoUse");
            }
            return base.Initialize();
        }
    }
    
}
