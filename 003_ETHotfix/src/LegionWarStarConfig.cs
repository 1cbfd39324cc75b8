/*
 * Loads the legion-war star table and indexes it by Group, then by Star. OnInitialized builds a
 * two-level dictionary from dict. GetConfig looks up one row by group and star, and GetMaxStar
 * derives a group's top star from its row count. Each LegionWarStarConfig row lazily reads its
 * stats as Fix64 values, plus its score, difficulty and three pairs of bonus id and count.
 */
using System.Collections.Generic;

namespace ETHotfix
{
    [Config]
    public class LegionWarStarConfigCategory : ACategory<LegionWarStarConfig>
    {
        /// <summary>
        /// The outer key is a row's Group and the inner key is its Star. The dictionary is built in
        /// OnInitialized and is null before then.
        /// </summary>
        private Dictionary<int, Dictionary<int, LegionWarStarConfig>> m_Groups;
        public static LegionWarStarConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Groups = new Dictionary<int, Dictionary<int, LegionWarStarConfig>>();
            foreach (LegionWarStarConfig config in dict.Values)
            {
                // An inner dictionary is created when a Group is first seen, so every group
                // present holds at least one row.
                if (!m_Groups.TryGetValue(config.Group, out Dictionary<int, LegionWarStarConfig> group))
                {
                    group = new Dictionary<int, LegionWarStarConfig>();
                    m_Groups.Add(config.Group, group);
                }

                // Dictionary.Add throws ArgumentException if two rows share both Group and Star,
                // so a duplicate stops the load instead of one row replacing the other.
                group.Add(config.Star, config);
            }
        }

        /// <summary>
        /// pointId is used as the Group key, and both keys go to a Get extension on the nested
        /// dictionary.
        /// </summary>
        public LegionWarStarConfig GetConfig(int pointId, int star)
        {
            return m_Groups.Get(pointId, star);
        }

        /// <summary>
        /// Returns the row count minus one. This equals the highest star only when a group's stars
        /// run 0, 1, 2, … with no gaps. Example: stars 0 to 3 give 4 rows and a result of 3. An
        /// unknown pointId gives 0, the same result as a group holding only a star-0 row.
        /// </summary>
        public int GetMaxStar(int pointId)
        {
            if (!m_Groups.TryGetValue(pointId, out Dictionary<int, LegionWarStarConfig> group))
                return 0;

            return group.Count - 1;
        }

        public override System.Type ConfigType
        {
            get
            {
                return typeof(LegionWarStarConfig);
            }
        }

        public override string ConfigFile
        {
            get
            {
                return "Legion/LegionWarStarConfig";
            }
        }

        /// <summary>
        /// Instance is assigned after base.EndInit, so it is null until loading finishes.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    public class LegionWarStarConfig : IConfig
    {
        protected int m_Group;
        protected int m_Star;
        /// <summary>
        /// The stat columns use Fix64 and are read with QueryFix64 rather than as floats.
        /// </summary>
        protected Fix64 m_Atk;
        protected Fix64 m_Hp;
        protected Fix64 m_Def;
        protected Fix64 m_Res;
        protected int m_Score;
        protected int m_Difficulty;
        /// <summary>
        /// Three bonus slots, each an id paired with a count, read as separate columns.
        /// </summary>
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;

        public int Group
        {
            get
            {
                Initialize();
                return this.m_Group;
            }
            protected set
            {
                this.m_Group = value;
            }
        }
        public int Star
        {
            get
            {
                Initialize();
                return this.m_Star;
            }
            protected set
            {
                this.m_Star = value;
            }
        }
        public Fix64 Atk
        {
            get
            {
                Initialize();
                return this.m_Atk;
            }
            protected set
            {
                this.m_Atk = value;
            }
        }
        public Fix64 Hp
        {
            get
            {
                Initialize();
                return this.m_Hp;
            }
            protected set
            {
                this.m_Hp = value;
            }
        }
        public Fix64 Def
        {
            get
            {
                Initialize();
                return this.m_Def;
            }
            protected set
            {
                this.m_Def = value;
            }
        }
        public Fix64 Res
        {
            get
            {
                Initialize();
                return this.m_Res;
            }
            protected set
            {
                this.m_Res = value;
            }
        }
        public int Score
        {
            get
            {
                Initialize();
                return this.m_Score;
            }
            protected set
            {
                this.m_Score = value;
            }
        }
        public int Difficulty
        {
            get
            {
                Initialize();
                return this.m_Difficulty;
            }
            protected set
            {
                this.m_Difficulty = value;
            }
        }
        public int BonusId1
        {
            get
            {
                Initialize();
                return this.m_BonusId1;
            }
            protected set
            {
                this.m_BonusId1 = value;
            }
        }
        public int BonusNum1
        {
            get
            {
                Initialize();
                return this.m_BonusNum1;
            }
            protected set
            {
                this.m_BonusNum1 = value;
            }
        }
        public int BonusId2
        {
            get
            {
                Initialize();
                return this.m_BonusId2;
            }
            protected set
            {
                this.m_BonusId2 = value;
            }
        }
        public int BonusNum2
        {
            get
            {
                Initialize();
                return this.m_BonusNum2;
            }
            protected set
            {
                this.m_BonusNum2 = value;
            }
        }
        public int BonusId3
        {
            get
            {
                Initialize();
                return this.m_BonusId3;
            }
            protected set
            {
                this.m_BonusId3 = value;
            }
        }
        public int BonusNum3
        {
            get
            {
                Initialize();
                return this.m_BonusNum3;
            }
            protected set
            {
                this.m_BonusNum3 = value;
            }
        }

        /// <summary>
        /// The only config in this document that sets m_HasBonus true.
        /// </summary>
        public LegionWarStarConfig()
        {
            this.m_HasBonus = true;
        }

        /// <summary>
        /// Reads all fourteen columns once. OnInitialized's first read of config.Group triggers
        /// this through the getter, so Group and Star are loaded before the row is placed in its
        /// group.
        /// </summary>
        public override bool Initialize()
        {
            if (this.m_Initialized)
                return false;

            this.Group = QueryInt("Group");
            this.Star = QueryInt("Star");
            this.Atk = QueryFix64("Atk");
            this.Hp = QueryFix64("Hp");
            this.Def = QueryFix64("Def");
            this.Res = QueryFix64("Res");
            this.Score = QueryInt("Score");
            this.Difficulty = QueryInt("Difficulty");
            this.BonusId1 = QueryInt("BonusId1");
            this.BonusNum1 = QueryInt("BonusNum1");
            this.BonusId2 = QueryInt("BonusId2");
            this.BonusNum2 = QueryInt("BonusNum2");
            this.BonusId3 = QueryInt("BonusId3");
            this.BonusNum3 = QueryInt("BonusNum3");
            return base.Initialize();
        }
    }
}
