/*
 * Loads power chip rows from the PowerChipConfig file and groups them by attribute name, so an
 * attribute's total can be summed up to a level. OnInitialized builds the grouping from dict, and
 * EndInit publishes the category as Instance. Each PowerChipConfig field is read lazily: its
 * getter runs Initialize, which queries every column once.
 */
using System;
using System.Collections.Generic;
using ETModel;

 namespace ETHotfix
{
	[ConfigAttribute((int) AppType.AllServer | (int) AppType.Robot)]
    public class PowerChipConfigCategory : ACategory<PowerChipConfig>
    {
	    /// <summary>
	    /// Maps each attribute name to its rows. It stays null until OnInitialized runs.
	    /// </summary>
	    private Dictionary<string, List<PowerChipConfig>> m_Dictionary;
        public static PowerChipConfigCategory Instance;
 
        protected override void OnInitialized()
		{
			base.OnInitialized();
			m_Dictionary = new Dictionary<string, List<PowerChipConfig>>();
			dict.Foreach((key, value) =>
			{
				// The first row with a new Attr creates the list, and later rows with the same
				// Attr are appended to it.
				if (!m_Dictionary.ContainsKey(value.Attr))
				{
					m_Dictionary.Add(value.Attr, new List<PowerChipConfig>());
				}
				m_Dictionary[value.Attr].Add(value);
			});
		}

		public PowerChipConfig GetConfig(int toId)
		{
			return base.Get(toId);
		}

		/// <summary>
		/// Treats each row's Id as its level and adds AttrValue for every row whose Id is at most
		/// maxLevel. Example: rows with Id 1, 2, 3 and AttrValue 10, 20, 30, with maxLevel 2, give
		/// 30. An unknown attr gives 0.
		/// </summary>
		public Fix64 GetAttrValue(string attr, int maxLevel)
		{
			Fix64 result = 0;
			if (m_Dictionary.ContainsKey(attr))
			{
				m_Dictionary[attr].ForEach(config =>
				{
					if (config.Id <= maxLevel)
					{
						result += config.AttrValue;
					}
				});
			}
			return result;
		}

		public override Type ConfigType { get { return typeof(PowerChipConfig); } }
		public override string ConfigFile { get { return "PowerChipConfig"; } }
		public override void EndInit()
		{
			base.EndInit();
			// Instance is set only after base.EndInit, so static callers can reach the category
			// only once that has run.
			Instance = this;
		}
	}
	
	public class PowerChipConfig : IConfig
	{
		protected string m_Attr;
		protected int m_AttrValue;
		protected int m_CostGold;
		protected int m_CostBrilliant;
		protected int m_CostSecret;
		protected int m_Time;
		protected int m_Condition;
		protected int m_ConditionValue;
		public string Attr
		{
			get
			{
				Initialize();
				return m_Attr;
			}
			protected set
			{
				m_Attr = value;
			}
		}
		public int AttrValue
		{
			get
			{
				Initialize();
				return m_AttrValue;
			}
			protected set
			{
				m_AttrValue = value;
			}
		}
		public int CostGold
		{
			get
			{
				Initialize();
				return m_CostGold;
			}
			protected set
			{
				m_CostGold = value;
			}
		}
		public int CostBrilliant
		{
			get
			{
				Initialize();
				return m_CostBrilliant;
			}
			protected set
			{
				m_CostBrilliant = value;
			}
		}
		public int CostSecret
		{
			get
			{
				Initialize();
				return m_CostSecret;
			}
			protected set
			{
				m_CostSecret = value;
			}
		}
		public int Time
		{
			get
			{
				Initialize();
				return m_Time;
			}
			protected set
			{
				m_Time = value;
			}
		}
		public int Condition
		{
			get
			{
				Initialize();
				return m_Condition;
			}
			protected set
			{
				m_Condition = value;
			}
		}
		public int ConditionValue
		{
			get
			{
				Initialize();
				return m_ConditionValue;
			}
			protected set
			{
				m_ConditionValue = value;
			}
		}
		public PowerChipConfig()
		{
			m_HasBonus = false;
		}
		public override bool Initialize()
		{
			// Later calls return false without querying again; only the first call fills the
			// fields.
			if (m_Initialized)
			{
				return false;
			}
			Attr = QueryString("Attr");
			AttrValue = QueryInt("AttrValue");
			CostGold = QueryInt("CostGold");
			CostBrilliant = QueryInt("CostBrilliant");
			CostSecret = QueryInt("CostSecret");
			Time = QueryInt("Time");
			Condition = QueryInt("Condition");
			ConditionValue = QueryInt("ConditionValue");
			return base.Initialize();
		}
	}
	
}
