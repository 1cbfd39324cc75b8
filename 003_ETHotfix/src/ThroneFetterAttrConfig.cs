/*
 * Groups throne fetter attribute rows by their Group column and works out which fetter level a
 * player has reached. GetFetterLevel takes the lowest Star among the thrones a ThroneFetterConfig
 * lists. It then picks the Level of the last attribute row whose Star requirement that minimum
 * meets. Each row can also turn its Attr/Value columns into an AttrInfo list, built on first
 * request and cached, and it parses its DB record lazily on first property access.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ThroneFetterAttrConfigCategory : ACategory<ThroneFetterAttrConfig>
	{
		/// <summary>
		/// Maps a group id to its rows, in the order dict.Values yields them. List positions are
		/// what GetConfig indexes.
		/// </summary>
		private Dictionary<int, List<ThroneFetterAttrConfig>> m_Groups;

		public static ThroneFetterAttrConfigCategory Instance;

		protected override void OnInitialized()
		{
			base.OnInitialized();
			m_Groups = new Dictionary<int, List<ThroneFetterAttrConfig>>();
			foreach (var config in dict.Values)
			{
				if (!m_Groups.ContainsKey(config.Group))
				{
					m_Groups.Add(config.Group, new List<ThroneFetterAttrConfig>());
				}
				m_Groups[config.Group].Add(config);
			}
		}

		/// <summary>
		/// Returns the stored list itself, or null for an unknown group.
		/// </summary>
		public List<ThroneFetterAttrConfig> GetGroupAttrs(int group)
		{
			List<ThroneFetterAttrConfig> configs;
			if (m_Groups.TryGetValue(group, out configs))
			{
				return configs;
			}

			return null;
		}

		/// <summary>
		/// level is a zero-based list position, not the Level column. An unknown group is logged
		/// and gives null. Example: in a group list of 3 rows, level 2 returns the third row.
		/// </summary>
		public ThroneFetterAttrConfig GetConfig(int group, int level)
		{
			List<ThroneFetterAttrConfig> configs = GetGroupAttrs(group);
			if (configs == null)
			{
				Log.Error($"not exist attr group config : {group}-{level}");
				return null;
			}
			return configs[level];
		}

		/// <summary>
		/// Counts the rows in the group, or returns 0 when the group is unknown.
		/// </summary>
		public int GetGroupMaxLevel(int group)
		{
			List<ThroneFetterAttrConfig> configs;
			if (m_Groups.TryGetValue(group, out configs))
			{
				return configs.Count;
			}

			return 0;
		}

        public int GetFetterLevel(Player player, int data)
        {
            // Uses the player's Thrones.Get as the lookup from a throne id to its ThroneEns.
            return GetFetterLevel(player.Thrones.Get, data);
        }

        /// <summary>
        /// data is used both as the ThroneFetterConfig id and as the attribute group key, so both
        /// tables must contain it. Example: thrones at Star 3 and 5 give starValue 3; rows with
        /// Star 1, 3 and 5 and Levels 1, 2 and 3 then yield level 2.
        /// </summary>
        public int GetFetterLevel(Func<int, ThroneEns> throneEnsFunc, int data)
        {
            int starValue = int.MaxValue;
            ThroneFetterConfig fetterConfig = ThroneFetterConfigCategory.Instance.Get(data);
            for (int j = 0, num = fetterConfig.Group.Length; j < num; j++)
            {
                // A throne the lookup does not return counts as Star -1, which fails any row
                // needing Star 0 or more. If the fetter lists no thrones, starValue stays
                // int.MaxValue and every row qualifies.
                starValue = Math.Min(throneEnsFunc(fetterConfig.Group[j])?.Star ?? -1, starValue);
            }

            int curLevel = 0;
            // Each qualifying row overwrites curLevel, so the result is the Level of the last
            // qualifying row in list order. The result is 0 when no row qualifies.
            foreach (var info in GetGroupAttrs(data))
            {
                if (starValue >= info.Star)
                {
                    curLevel = info.Level;
                }
            }
            return curLevel;
        }

		public override Type ConfigType
		{
			get { return typeof(ThroneFetterAttrConfig); }
		}

		public override string ConfigFile
		{
			get { return "Throne/ThroneFetterAttrConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class ThroneFetterAttrConfig : IConfig
	{
		private List<AttrInfo> m_AttrInfos;
		protected int m_Group;
		protected int m_Level;
		protected int m_Star;
		protected string m_Attr1;
		protected Fix64 m_Value1;
		protected string m_Attr2;
		protected Fix64 m_Value2;
		protected string m_Attr3;
		protected Fix64 m_Value3;
		protected string m_Attr4;
		protected Fix64 m_Value4;
		/// <summary>
		/// Builds m_AttrInfos on the first call and returns the same list on later calls.
		/// </summary>
		public List<AttrInfo> GetAttrs()
		{
		if (m_AttrInfos == null)
		{
			BuildMulti();
		}
		return m_AttrInfos;
		}
		/// <summary>
		/// Probes Attr1, Attr2 and so on in the DB record until a key is missing, so a gap in the
		/// numbering ends the scan. Pairs whose Value is zero or negative are skipped. Calling it
		/// again replaces the cached list.
		/// </summary>
		public void BuildMulti()
		{
			m_AttrInfos = new List<AttrInfo>();

			string k1 = "Attr";
			string k2 = "Value";

			for (int i = 1; i < int.MaxValue; i++)
			{
				string attrKey = k1 + i.ToString();
				if (!DB.ContainsKey(attrKey))
					break;
				string attrName = DB.QueryString(attrKey);
				Fix64 attrValue = DB.QueryFix64(k2 + i.ToString());
				if (attrValue <= 0)
					continue;
				m_AttrInfos.Add(AttrInfo.New(attrName, attrValue));
			}
		}
		public int Group
        { 
        	get
			{
				Initialize();
				return m_Group;
        	}
 
            protected set { m_Group = value; }
		}
		public int Level
        { 
        	get
			{
				Initialize();
				return m_Level;
        	}
 
            protected set { m_Level = value; }
		}
		public int Star
        { 
        	get
			{
				Initialize();
				return m_Star;
        	}
 
            protected set { m_Star = value; }
		}
		public string Attr1
        { 
        	get
			{
				Initialize();
				return m_Attr1;
        	}
 
            protected set { m_Attr1 = value; }
		}
		public Fix64 Value1
        { 
        	get
			{
				Initialize();
				return m_Value1;
        	}
 
            protected set { m_Value1 = value; }
		}
		public string Attr2
        { 
        	get
			{
				Initialize();
				return m_Attr2;
        	}
 
            protected set { m_Attr2 = value; }
		}
		public Fix64 Value2
        { 
        	get
			{
				Initialize();
				return m_Value2;
        	}
 
            protected set { m_Value2 = value; }
		}
		public string Attr3
        { 
        	get
			{
				Initialize();
				return m_Attr3;
        	}
 
            protected set { m_Attr3 = value; }
		}
		public Fix64 Value3
        { 
        	get
			{
				Initialize();
				return m_Value3;
        	}
 
            protected set { m_Value3 = value; }
		}
		public string Attr4
        { 
        	get
			{
				Initialize();
				return m_Attr4;
        	}
 
            protected set { m_Attr4 = value; }
		}
		public Fix64 Value4
        { 
        	get
			{
				Initialize();
				return m_Value4;
        	}
 
            protected set { m_Value4 = value; }
		}

		public ThroneFetterAttrConfig()
		{
			m_HasBonus = false;
		}		
		/// <summary>
		/// Reads nothing once m_Initialized is set. It loads the same four Attr/Value pairs that
		/// BuildMulti scans, but into fixed fields.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			Group = DB.QueryInt("Group");
			Level = DB.QueryInt("Level");
			Star = DB.QueryInt("Star");
			Attr1 = DB.QueryString("Attr1");
			Value1 = DB.QueryFix64("Value1");
			Attr2 = DB.QueryString("Attr2");
			Value2 = DB.QueryFix64("Value2");
			Attr3 = DB.QueryString("Attr3");
			Value3 = DB.QueryFix64("Value3");
			Attr4 = DB.QueryString("Attr4");
			Value4 = DB.QueryFix64("Value4");


			return base.Initialize();
		}

	}
}
