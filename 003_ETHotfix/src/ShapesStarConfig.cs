/*
 * Loads the growth-group star table. It groups the rows by Group in the order dict.Foreach visits
 * them, and looks a star up by its position in that list, not by the Star column. Star 0 is
 * therefore the first row of a group, and the maximum star is the row count minus one. Each
 * ShapesStarConfig property getter calls Initialize, so columns are read on first access.
 * GetExtAttrs adds a row's extra attributes into a caller's dictionary.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 成长组配置
    /// </summary>
	[Config]
    public class ShapesStarConfigCategory: ACategory< ShapesStarConfig >
    {
        /// <summary>
        /// Maps a Group ID to its rows, appended in visiting order.
        /// </summary>
        private Dictionary<int, List<ShapesStarConfig>> m_StarAttrs;
        public static ShapesStarConfigCategory Instance;
        protected override void OnInitialized()
        {
            base.OnInitialized();

            m_StarAttrs = new Dictionary<int, List<ShapesStarConfig>>();

            dict.Foreach(key =>
            {
                var cfg = dict[key];
                if(!m_StarAttrs.ContainsKey(cfg.Group))
                {
                    m_StarAttrs.Add(cfg.Group, new List<ShapesStarConfig>());
                }
                m_StarAttrs[cfg.Group].Add(cfg);
            });
        }

        public ShapesStarConfig GetConfig(int group, int star)
        {
            if (m_StarAttrs.TryGetValue(group, out var attrConfig))
            {
                // A star at or past the row count gives null, which ShapesConfig.GetAttrs then
                // treats as a multiplier of 1. A negative star reaches the List indexer and
                // throws.
                if(attrConfig.Count <= star)
                {
                    return null;
                }
                return attrConfig[star];
            }
            return null;
        }

        public List<ShapesStarConfig> GetConfigs(int group)
        {
            if (m_StarAttrs.TryGetValue(group, out var attrConfig))
            {
                return attrConfig;
            }
            return null;
        }

        public int GetMaxStar(int group)
        {
            var starConfigs = GetConfigs(group);
            // Example: 6 rows give max star 5. An unknown group gives 0, the same as a group with
            // a single row.
            return starConfigs == null ? 0 : (starConfigs.Count - 1);
        }

        public override Type ConfigType => typeof(ShapesStarConfig);

        public override string ConfigFile => "Shape/ShapesStarConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }

    }

    /// <summary>
    /// 成长组配置
    /// </summary>
    public class ShapesStarConfig: IConfig
    {        
        /// <summary>
        /// Adds each ExtAttr[i] with ExtValue[i], converted to Fix64, through AddValue. A null
        /// ExtAttr adds nothing, and ExtValue must be at least as long as ExtAttr. A null
        /// dictionary is ignored.
        /// </summary>
        public void GetExtAttrs(Dictionary<string, Fix64> eqAttrs)
        {
            if (eqAttrs != null)
            {
                int len = ExtAttr?.Length ?? 0;
                for (int i = 0; i < len; i++)
                {
                    eqAttrs.AddValue(ExtAttr[i], (Fix64)ExtValue[i]);
                }
            }
        }

        
		
		protected int m_Group;
		/// <summary>
		/// 分组
		/// </summary>
		public int Group
		{
			get 
			{
				Initialize();
				return m_Group; 
			}
			protected set
			{
				m_Group = value;
			}
		}
		
		protected int m_Star;
		/// <summary>
		/// 星级
		/// </summary>
		public int Star
		{
			get 
			{
				Initialize();
				return m_Star; 
			}
			protected set
			{
				m_Star = value;
			}
		}
		
		protected string[] m_BaseAttr;
		/// <summary>
		/// 基础属性
		/// </summary>
		public string[] BaseAttr
		{
			get 
			{
				Initialize();
				return m_BaseAttr; 
			}
			protected set
			{
				m_BaseAttr = value;
			}
		}
		
		protected float[] m_BaseValue;
		/// <summary>
		/// 基础属性值
		/// </summary>
		public float[] BaseValue
		{
			get 
			{
				Initialize();
				return m_BaseValue; 
			}
			protected set
			{
				m_BaseValue = value;
			}
		}
		
		protected string[] m_ExtAttr;
		/// <summary>
		/// 额外属性
		/// </summary>
		public string[] ExtAttr
		{
			get 
			{
				Initialize();
				return m_ExtAttr; 
			}
			protected set
			{
				m_ExtAttr = value;
			}
		}
		
		protected float[] m_ExtValue;
		/// <summary>
		/// 额外属性值
		/// </summary>
		public float[] ExtValue
		{
			get 
			{
				Initialize();
				return m_ExtValue; 
			}
			protected set
			{
				m_ExtValue = value;
			}
		}

		public ShapesStarConfig()
		{
			m_HasBonus = false;
		}

		/// <summary>
		/// Reads the group, the star and the four parallel arrays, then calls the base Initialize.
		/// It returns false when already initialized.
		/// </summary>
		public override bool Initialize()
		{
			if(m_Initialized) return false;
			Group = QueryInt("Group");
			Star = QueryInt("Star");
			BaseAttr = QueryStringArrayS("BaseAttr");
			BaseValue = QueryFloatArrayS("BaseValue");
			ExtAttr = QueryStringArrayS("ExtAttr");
			ExtValue = QueryFloatArrayS("ExtValue");
			return base.Initialize();
		}

		
	}
}
