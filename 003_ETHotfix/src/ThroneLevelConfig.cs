/*
 * Buckets throne level rows by Quality and serves them by quality and one-based level. A caller
 * can pass the quality directly, or pass a throne whose Quality is looked up in
 * ThroneConfigCategory. Each row holds upgrade costs and stat values, parsed lazily from its DB
 * record on first property access. Lookups rely on each quality's list holding one row per level,
 * in the order dict yields them.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ThroneLevelConfigCategory : ACategory<ThroneLevelConfig>
	{
		/// <summary>
		/// Maps a quality to its rows. A row's list position plus one is the level it answers for.
		/// </summary>
		private Dictionary<int, List<ThroneLevelConfig>> m_LevelCfgs;

		public static ThroneLevelConfigCategory Instance;

		protected override void OnInitialized()
		{
			base.OnInitialized();
            m_LevelCfgs = new Dictionary<int, List<ThroneLevelConfig>>();
            // Reading Quality triggers the row's lazy Initialize.
            dict.Foreach(key =>
            {
                ThroneLevelConfig config = dict[key];
                if (!m_LevelCfgs.ContainsKey(config.Quality))
                {
                    m_LevelCfgs.Add(config.Quality, new List<ThroneLevelConfig>());
                }
                m_LevelCfgs[config.Quality].Add(config);
            });
		}

		/// <summary>
		/// level is one-based, so the row comes from configs[level - 1], and level must be at least
		/// 1. Example: with 10 rows, level 10 returns the tenth row and level 11 returns null. An
		/// unknown quality gives null.
		/// </summary>
		public ThroneLevelConfig GetConfig(int quality, int level)
		{
            List<ThroneLevelConfig> configs;
            if (m_LevelCfgs.TryGetValue(quality, out configs))
            {
                if (configs.Count < level)
                {
                    return null;
                }
                return configs[level - 1];
            }
            return null;
        }

		/// <summary>
		/// Resolves the throne's Quality through ThroneConfigCategory, then applies the same
		/// one-based lookup as GetConfig. The throne id must exist in that category.
		/// </summary>
		public ThroneLevelConfig GetConfigByThrone(int throne, int level)
		{
            ThroneConfig config = ThroneConfigCategory.Instance.Get(throne);
            List<ThroneLevelConfig> configs;
            if (m_LevelCfgs.TryGetValue(config.Quality, out configs))
            {
                if (configs.Count < level)
                {
                    return null;
                }
                return configs[level - 1];
            }
            return null;
        }

        /// <summary>
        /// Returns the number of rows for the quality, which is the highest level GetConfig can
        /// answer. An unknown quality gives 0.
        /// </summary>
        public int GetMaxLevel(int quality)
        {
            List<ThroneLevelConfig> configs;
            if (m_LevelCfgs.TryGetValue(quality, out configs))
            {
                return configs.Count;
            }

            return 0;
        }

		public override Type ConfigType
		{
			get { return typeof(ThroneLevelConfig); }
		}

		public override string ConfigFile
		{
			get { return "Throne/ThroneLevelConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class ThroneLevelConfig : IConfig
	{
		protected int m_Quality;
		protected int m_Level;
		protected int m_CostStone;
		protected int m_CostGold;
		protected int m_Hp;
		protected int m_Atk;
		protected int m_Defend;
		protected Fix64 m_DamageReduce;
		public int Quality
        { 
        	get
			{
				Initialize();
				return m_Quality;
        	}
 
            protected set { m_Quality = value; }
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
		public int CostStone
        { 
        	get
			{
				Initialize();
				return m_CostStone;
        	}
 
            protected set { m_CostStone = value; }
		}
		public int CostGold
        { 
        	get
			{
				Initialize();
				return m_CostGold;
        	}
 
            protected set { m_CostGold = value; }
		}
		public int Hp
        { 
        	get
			{
				Initialize();
				return m_Hp;
        	}
 
            protected set { m_Hp = value; }
		}
		public int Atk
        { 
        	get
			{
				Initialize();
				return m_Atk;
        	}
 
            protected set { m_Atk = value; }
		}
		public int Defend
        { 
        	get
			{
				Initialize();
				return m_Defend;
        	}
 
            protected set { m_Defend = value; }
		}
		public Fix64 DamageReduce
        { 
        	get
			{
				Initialize();
				return m_DamageReduce;
        	}
 
            protected set { m_DamageReduce = value; }
		}

		public ThroneLevelConfig()
		{
			m_HasBonus = false;
		}		
		/// <summary>
		/// Repeated calls return false once m_Initialized is set. Fields are assigned through
		/// setters that do not call back into Initialize.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			Quality = DB.QueryInt("Quality");
			Level = DB.QueryInt("Level");
			CostStone = DB.QueryInt("CostStone");
			CostGold = DB.QueryInt("CostGold");
			Hp = DB.QueryInt("Hp");
			Atk = DB.QueryInt("Atk");
			Defend = DB.QueryInt("Defend");
			DamageReduce = DB.QueryFix64("DamageReduce");


			return base.Initialize();
		}

	}
}
