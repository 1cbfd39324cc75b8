/*
 * Gathers throne star rows by Quality into ThroneStarGroupConfig objects. Each group records its
 * quality's rows, the highest slot, star and skill level seen, and the star at which each slot
 * first appears. Lookups by quality and star index then read chip costs and slot unlock stars from
 * that group. The groups are built once in OnInitialized, after which the accessors only read
 * them, and rows parse their DB record lazily on first property access.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ThroneStarConfigCategory : ACategory<ThroneStarConfig>
	{
        /// <summary>
        /// Maps a quality to its aggregated group. It is filled in OnInitialized.
        /// </summary>
        private Dictionary<int, ThroneStarGroupConfig> m_Groups;

        public static ThroneStarConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Groups = new Dictionary<int, ThroneStarGroupConfig>();
            dict.Foreach(key =>
            {
                ThroneStarConfig config = dict[key];
                ThroneStarGroupConfig group;
                // The first row for a quality seeds the maxima from its own values, and later rows
                // only raise them.
                if (!m_Groups.TryGetValue(config.Quality, out group))
                {
                    m_Groups.Add(config.Quality, new ThroneStarGroupConfig()
                    {
                        Quality = config.Quality,
                        MaxSlot = config.Slot,
                        MaxStar = config.Star,
                        MaxSkillLv = config.SkillLv
                    });
                    group = m_Groups[config.Quality];
                }
                else
                {
                    // Later rows raise MaxSlot to at least Slot + 1, while the seeding row stored
                    // Slot itself. Example: rows with Slot 0, 1 and 2 give MaxSlot 0, then 2, then
                    // 3.
                    group.MaxSlot = Math.Max(group.MaxSlot, config.Slot + 1);
                    group.MaxStar = Math.Max(group.MaxStar, config.Star);
                    group.MaxSkillLv = Math.Max(group.MaxSkillLv, config.SkillLv);
                }
                
                // Rows are appended in dict order, so a row's list index is the star index used by
                // GetConfig(quality, star) and GetStarChipNum.
                group.Configs.Add(config);

                // Only the first row seen for a slot records its star. Later rows with that slot
                // leave it unchanged.
                if (!group.SlotStar.ContainsKey(config.Slot))
                {
                    group.SlotStar.Add(config.Slot, config.Star);
                }
                
                
            });
        }

        public ThroneStarGroupConfig GetConfig(int quality)
        {
            ThroneStarGroupConfig group;
            if (m_Groups.TryGetValue(quality, out group))
            {
                return group;
            }

            return null;
        }

        /// <summary>
        /// star is a list index, and a negative value or one past the end gives null. The quality
        /// must have a group, since group is dereferenced without a null check.
        /// </summary>
        public ThroneStarConfig GetConfig(int quality, int star)
        {
            ThroneStarGroupConfig group = GetConfig(quality);
            if (star >= 0 && group.Configs.Count > star)
            {
                return group.Configs[star];
            }
            return null;
        }

        public int GetMaxSlot(int quality)
        {
            // Returns 0 when the quality has no group; GetMaxStar and GetMaxSkillLv do the same.
            return GetConfig(quality)?.MaxSlot ?? 0;
        }

        public int GetMaxStar(int quality)
        {
            return GetConfig(quality)?.MaxStar ?? 0;
        }

        public int GetMaxSkillLv(int quality)
        {
            return GetConfig(quality)?.MaxSkillLv ?? 0;
        }

        /// <summary>
        /// Returns the Chip of the row at index 0, or 0 if the group has no rows. The quality
        /// itself must exist.
        /// </summary>
        public int GetComposeNum(int quality)
        {
            return GetConfig(quality).GetConfig(0)?.Chip ?? 0;
        }

        public int GetStarChipNum(int quality, int star)
        {
            return GetConfig(quality).GetConfig(star)?.Chip ?? 0;
        }

        /// <summary>
        /// Returns 0 for an unknown quality. For a known quality, a slot no row listed falls back
        /// to the group's MaxStar.
        /// </summary>
        public int GetSlotUnlockStar(int quality, int slot)
        {
            return GetConfig(quality)?.GetSlotUnlockStar(slot) ?? 0;
        }

        public override Type ConfigType
		{
			get { return typeof(ThroneStarConfig); }
		}

		public override string ConfigFile
		{
			get { return "Throne/ThroneStarConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class ThroneStarConfig : IConfig
	{
		protected int m_Quality;
		protected int m_Star;
		protected int m_Slot;
		protected int m_Chip;
		protected int m_SkillLv;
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
		public int Star
        { 
        	get
			{
				Initialize();
				return m_Star;
        	}
 
            protected set { m_Star = value; }
		}
		public int Slot
        { 
        	get
			{
				Initialize();
				return m_Slot;
        	}
 
            protected set { m_Slot = value; }
		}
		public int Chip
        { 
        	get
			{
				Initialize();
				return m_Chip;
        	}
 
            protected set { m_Chip = value; }
		}
		public int SkillLv
        { 
        	get
			{
				Initialize();
				return m_SkillLv;
        	}
 
            protected set { m_SkillLv = value; }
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

		public ThroneStarConfig()
		{
			m_HasBonus = false;
		}		
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			Quality = DB.QueryInt("Quality");
			Star = DB.QueryInt("Star");
			Slot = DB.QueryInt("Slot");
			Chip = DB.QueryInt("Chip");
			SkillLv = DB.QueryInt("SkillLv");
			Hp = DB.QueryInt("Hp");
			Atk = DB.QueryInt("Atk");
			Defend = DB.QueryInt("Defend");
			DamageReduce = DB.QueryFix64("DamageReduce");


			return base.Initialize();
		}

	}

    /// <summary>
    /// Per-quality summary built by ThroneStarConfigCategory. Its fields are public and set during
    /// category setup.
    /// </summary>
    public class ThroneStarGroupConfig
    {
        public int Quality;
        public int MaxSlot;
        public int MaxStar;
        public int MaxSkillLv;
        public List<ThroneStarConfig> Configs;
        /// <summary>
        /// Maps a slot to the Star of the first row seen with that slot.
        /// </summary>
        public Dictionary<int, int> SlotStar;

        public ThroneStarGroupConfig()
        {
            SlotStar = new Dictionary<int, int>();
            Configs = new List<ThroneStarConfig>();
        }
        
        /// <summary>
        /// level is a list index, and values past the end give null.
        /// </summary>
        public ThroneStarConfig GetConfig(int level)
        {
            if (level < Configs.Count)
            {
                return Configs[level];
            }
            return null;
        }

        /// <summary>
        /// A slot that no row listed returns MaxStar.
        /// </summary>
        public int GetSlotUnlockStar(int slot)
        {
            int star;
            if (SlotStar.TryGetValue(slot, out star))
            {
                return star;
            }
            return MaxStar;
        }
    }
}
