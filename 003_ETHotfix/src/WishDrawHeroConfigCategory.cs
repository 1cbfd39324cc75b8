/*
 * Indexes wish-draw hero rows by group and then by hero id, so callers can test membership or
 * fetch one row, the first row or a whole group. Rows read their columns lazily through Initialize
 * on first property access. Instance is set in EndInit and stays null before that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 许愿池抽英雄目录
    /// </summary>
    [Config(-1073741568)]
    public class WishDrawHeroConfigCategory: ACategory<WishDrawHeroConfig>
    {
        /// <summary>
        /// Maps a group id to a map from hero id to row.
        /// </summary>
        private Dictionary<int, Dictionary<int, WishDrawHeroConfig>> m_Groups;

        public static WishDrawHeroConfigCategory Instance;

        /// <summary>
        /// Dictionary.Add throws ArgumentException if two rows share both group and hero, so each
        /// hero may appear only once per group.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Groups = new();
            foreach (var value in dict.Values)
            {
                if (!m_Groups.TryGetValue(value.Group, out var groups))
                {
                    groups = new();
                    m_Groups.Add(value.Group, groups);
                }
                groups.Add(value.Hero, value);
            }
        }

        /// <summary>
        /// Returns false when either the group or the hero id within it is absent.
        /// </summary>
        public bool Exists(int group, int classId)
        {
            if (!m_Groups.TryGetValue(group, out var groups))
            {
                return false;
            }
            return groups.ContainsKey(classId);
        }
        /// <summary>
        /// Returns null when the group is missing; a missing hero within an existing group is
        /// handled by the GetValue extension.
        /// </summary>
        public WishDrawHeroConfig GetConfig(int group, int classId)
        {
            if (!m_Groups.TryGetValue(group, out var groups))
            {
                return null;
            }
            return groups.GetValue(classId);
        }

        /// <summary>
        /// Returns whichever row the inner dictionary enumerates first, since nothing here sorts by
        /// hero id. Returns null when the group is missing.
        /// </summary>
        public WishDrawHeroConfig GetFirst(int group)
        {
            if (!m_Groups.TryGetValue(group, out var groups))
            {
                return null;
            }
            return groups.Values.FirstOrDefault();
        }

        /// <summary>
        /// Returns the shared inner dictionary, not a copy, so edits by callers alter later
        /// lookups.
        /// </summary>
        public Dictionary<int, WishDrawHeroConfig> GetConfigs(int group)
        {
            if (!m_Groups.TryGetValue(group, out var groups))
            {
                return null;
            }
            return groups;
        }

        public override Type ConfigType
        {
            get
            {
                return typeof(WishDrawHeroConfig);
            }
        }

        public override string ConfigFile
        {
            get
            {
                return "Theme/WishDrawHeroConfig";
            }
        }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    public class WishDrawHeroConfig: IConfig
    {
        protected int m_Group;

        protected int m_Hero;

        protected int m_GuradTimes;

        protected bool m_Recommend;

        protected int[] m_Offset;

        protected float m_HeroScale;

        /// <summary>
        /// Like every property below, this getter loads the row on first use before returning the
        /// field.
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
        public int Hero
        {
            get
            {
                Initialize();
                return m_Hero;
            }
            protected set
            {
                m_Hero = value;
            }
        }
        public int GuradTimes
        {
            get
            {
                Initialize();
                return m_GuradTimes;
            }
            protected set
            {
                m_GuradTimes = value;
            }
        }
        public bool Recommend
        {
            get
            {
                Initialize();
                return m_Recommend;
            }
            protected set
            {
                m_Recommend = value;
            }
        }
        public int[] Offset
        {
            get
            {
                Initialize();
                return m_Offset;
            }
            protected set
            {
                m_Offset = value;
            }
        }
        public float HeroScale
        {
            get
            {
                Initialize();
                return m_HeroScale;
            }
            protected set
            {
                m_HeroScale = value;
            }
        }

        public WishDrawHeroConfig()
        {
            m_HasBonus = false;
        }
        /// <summary>
        /// Reads all six columns on the first call only and returns false on later calls.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            Group = QueryInt("Group");
            Hero = QueryInt("Hero");
            GuradTimes = QueryInt("GuradTimes");
            Recommend = QueryBoolean("Recommend");
            Offset = QueryIntArrayS("Offset");
            HeroScale = QueryFloat("HeroScale");
            return base.Initialize();
        }
    }
}
