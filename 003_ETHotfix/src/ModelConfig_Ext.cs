/*
 * Indexes model rows by their Model name and tracks a pool type per model, which defaults to
 * SpawnType.Model. The category's OnInitialized builds m_Configs from every row, and m_PoolTypes
 * from the rows whose PoolType is not Model. SetPoolType can add more entries at runtime. Each
 * ModelConfig reads its columns lazily; its OnInitialized clamps MinNum and MaxNum and records the
 * model name in two static sets. CheckPool and CHECK read those sets after calling the category's
 * Initialize.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    // <configCategory>
    [Config(ETModel.ConfigType.YaMl)]
    public class ModelConfigCategory : ACategory<ModelConfig>
    {
        /// <summary>
        /// Keyed by Model name, which must be unique: Add throws ArgumentException on a duplicate
        /// and stops the build.
        /// </summary>
        private Dictionary<string, ModelConfig> m_Configs;
        /// <summary>
        /// Holds only non-default pool types, plus types added through SetPoolType; a name that is
        /// absent means SpawnType.Model.
        /// </summary>
        private Dictionary<string, SpawnType> m_PoolTypes;
        public static ModelConfigCategory Instance;
        /// <summary>
        /// Both dictionaries are created before base.OnInitialized and before the Foreach that
        /// fills them.
        /// </summary>
        protected override void OnInitialized()
        {
            m_Configs = new Dictionary<string, ModelConfig>();
            m_PoolTypes = new Dictionary<string, SpawnType>();
            base.OnInitialized();
            dict.Foreach((key, value) => {
                m_Configs.Add(value.Model, value);
                if(value.PoolType != SpawnType.Model)
                    m_PoolTypes[value.Model] = value.PoolType;
            });
        }
        /// <summary>
        /// Returns null while m_Configs is not yet built, or when no row has this Model name.
        /// </summary>
        public ModelConfig GetConfig(string key)
        {
            if (m_Configs != null && m_Configs.TryGetValue(key, out var config))
                return config;
            return null;
        }

        public bool ExistConfig(string key)
        {
            if (m_Configs != null && m_Configs.ContainsKey(key))
                return true;
            return false;
        }

        /// <summary>
        /// Falls back to SpawnType.Model for unknown names or before initialization.
        /// </summary>
        public SpawnType GetPoolType(string key)
        {
            if (m_PoolTypes != null && m_PoolTypes.ContainsKey(key))
                return m_PoolTypes[key];
            return SpawnType.Model; ;
        }

        /// <summary>
        /// The first type set for a name wins. Setting the same type again does nothing, and a
        /// different type is only logged as an error, leaving the stored type unchanged. Unlike the
        /// getters, this does not check m_PoolTypes for null, so OnInitialized must have run first.
        /// </summary>
        public void SetPoolType(string key, SpawnType type)
        {
            if (m_PoolTypes.ContainsKey(key))
            {
                if (m_PoolTypes[key] != type)
                {
                    Log.Error($"[{key}]尝试设置不同的池类型：{m_PoolTypes[key]} > {type}");
                }
            }
            else
            {
                m_PoolTypes[key] = type;
            }
        }

        public override Type ConfigType => typeof(ModelConfig);

        public override string ConfigFile => "ModelConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
    // </configCategory>

    // <configItem>
    public class ModelConfig : IConfig
    {
        protected string m_Model;
        protected int m_Type;
        protected int m_MinNum;
        protected int m_MaxNum;
        protected int m_PerNum;
        protected bool m_IsOtherAb;
        protected SpawnType m_PoolType;

        /// <summary>
        /// MinNum of 0 or less becomes 1. MaxNum is checked for the record set before its default
        /// is applied, so a row with MaxNum 0 becomes 15 but is not added to s_ModelRecord. A row
        /// with MaxNum 5 is recorded.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            if (MinNum <= 0)
                MinNum = 1;
            if (MaxNum > 1)
                s_ModelRecord.Add(Model);
            if (MaxNum <= 0)
                MaxNum = 15;
            s_Model2Key.Add(Model);
        }

        /// <summary>
        /// Static sets shared by all ModelConfig instances and never cleared here; re-adding a name
        /// has no effect.
        /// </summary>
        private static HashSet<string> s_Model2Key = new HashSet<string>();
        private static HashSet<string> s_ModelRecord = new HashSet<string>();

        /// <summary>
        /// Calls the category's Initialize before reading the set, so Instance must already be
        /// assigned by EndInit.
        /// </summary>
        public static bool CheckPool(string name)
        {
            ModelConfigCategory.Instance.Initialize();
            return s_ModelRecord.Contains(name);
        }

        public static bool CHECK(string name)
        {
            ModelConfigCategory.Instance.Initialize();
            return s_Model2Key.Contains(name);
        }

        public string Model { get { Initialize(); return m_Model; } protected set => m_Model = value; }
        public int Type { get { Initialize(); return m_Type; } protected set => m_Type = value; }
        public int MinNum { get { Initialize(); return m_MinNum; } protected set => m_MinNum = value; }
        public int MaxNum { get { Initialize(); return m_MaxNum; } protected set => m_MaxNum = value; }
        public int PerNum { get { Initialize(); return m_PerNum; } protected set => m_PerNum = value; }
        public bool IsOtherAb { get { Initialize(); return m_IsOtherAb; } protected set => m_IsOtherAb = value; }
        public SpawnType PoolType { get { Initialize(); return m_PoolType; } protected set => m_PoolType = value; }


        /// <summary>
        /// Sets the base flag m_HasBonus to false for model rows.
        /// </summary>
        public ModelConfig()
        {
            m_HasBonus = false;
        }

        /// <summary>
        /// Reads Model as a string, IsOtherAb as a boolean and PoolType as a SpawnType enum; the
        /// other columns are ints.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized) return false;
            Model = QueryString("Model");
            Type = QueryInt("Type");
            MinNum = QueryInt("MinNum");
            MaxNum = QueryInt("MaxNum");
            PerNum = QueryInt("PerNum");
            IsOtherAb = QueryBoolean("IsOtherAb");
            PoolType = QueryEnum<SpawnType>("PoolType");
            return base.Initialize();
        }
    }
    // </configItem>

    #region Generate Code

    #region Code Writer Parameters

    /*
      <parametersCode>
        $namespace: ETHotfix
        $usings: 
        $configParentClass: ETModel.IConfig
        
        $configCategoryParentClass: ETModel.ACategory<ModelConfig>
        $configCategoryAttributes: [Config(ConfigType.YaMl)]
        $configCategoryItems: Dictionary<string, ModelConfig> m_Configs;\n Dictionary<string, SpawnType> m_PoolTypes;
        $configCategoryCustomConstructor: ()
        $configCategoryAfterEndInit: 
        $configCategoryOnInitialized: \n            m_Configs = new Dictionary<string, ModelConfig>();\n            m_PoolTypes = new Dictionary<string, SpawnType>();\n            base.OnInitialized();\n            dict.Foreach((key, value) => {\n                m_Configs.Add(value.Model, value);\n                if(value.PoolType != SpawnType.Model)\n                    m_PoolTypes[value.Model] = value.PoolType;\n            });
        $configCategoryBeforeInit: %
        
        $configClassItemAttributes: [ProtoIgnore]
        $configClassBeforeInitialize: base.Initialize();
        $configClassItems: 
        $configClassCustomConstructor: ()
        $configClassAfterInitialize: if (MinNum <= 0)\n                MinNum = 1;\n            if (MaxNum > 1)\n                s_ModelRecord.Add(Model);\n            if (MaxNum <= 0)\n                MaxNum = 15;\n            s_Model2Key.Add(Model);
        
        $configClassOutFileOnly: false    
      </parametersCode>
    */

    #endregion
    #endregion
}
