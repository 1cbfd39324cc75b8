/*
 * Loads boss rows per level, each with two text fields, a level id and three bonus slots of item
 * type, count and id. OnInitialized groups the rows by Level and sorts each group on a key built
 * from Type. GetConfig then picks a row by its position in that group. GetConfig needs
 * OnInitialized to have built m_Dictionary first, and Instance is only set once EndInit has run.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [ConfigAttribute((int) ConfigSection.Client)]
	public class LodeBossConfigCategory : ACategory<LodeBossConfig>
	{
		/// <summary>
		/// Maps a Level value to that level's rows, kept in the order the Type-key sort leaves
		/// them.
		/// </summary>
		private Dictionary<int, List<LodeBossConfig>> m_Dictionary;
		public static LodeBossConfigCategory Instance;

		/// <summary>
		/// The dictionary is rebuilt from scratch here. A group list is created the first time its
		/// Level is seen, so all rows sharing a Level end up in one list before sorting.
		/// </summary>
		protected override void OnInitialized()
		{
			base.OnInitialized();
			
			m_Dictionary=new Dictionary<int, List<LodeBossConfig>>();
			dict.Foreach((key, value) =>
			{
				if (!m_Dictionary.ContainsKey(value.Level))
				{
					m_Dictionary.Add(value.Level, new List<LodeBossConfig>());
				}
				m_Dictionary[value.Level].Add(value);
			});

			if (m_Dictionary != null && m_Dictionary.Count > 0)
			{
				foreach (var list in m_Dictionary.Values)
				{
					SortHelper.SortQ(list, a =>
					{
						ulong result = 0;
						SortHelper.SetSortValueBits(ref result, 0, 20, a.Type, false);
						return result;
					}, true);
				}
			}
		}

		/// <summary>
		/// type is used as a position in the sorted group and is not compared with the Type column.
		/// Example: with three rows at level 5, GetConfig(5, 2) returns the third in sorted order,
		/// and GetConfig(5, 3) returns null because the count check fails. An unknown level also
		/// gives null. Callers must pass a non-negative type, because a negative one passes the
		/// count check and the list indexer throws.
		/// </summary>
		public LodeBossConfig GetConfig(int level, int type)
		{
			if (m_Dictionary.ContainsKey(level) && m_Dictionary[level].Count>type)
			{
				return m_Dictionary[level][type];
			}

			return null;
		}

		public override Type ConfigType => typeof(LodeBossConfig);

		public override string ConfigFile => "LodeBossConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

    /// <summary>
    /// Each numbered slot reads its type, count and id from columns with the same suffix, so
    /// BonusType2, BonusNum2 and BonusId2 always describe the row's second slot together.
    /// </summary>
    public class LodeBossConfig : IConfig
    {
        protected int m_Level;

        protected int m_Type;

        protected int m_LevelId;

        protected string m_SpeakOut;

        protected string m_SpeakInt;

        protected ItemType m_BonusType1;

        protected int m_BonusNum1;

        protected int m_BonusId1;

        protected ItemType m_BonusType2;

        protected int m_BonusNum2;

        protected int m_BonusId2;

        protected ItemType m_BonusType3;

        protected int m_BonusNum3;

        protected int m_BonusId3;

        public int Level
        {
            get
            {
                Initialize();
                return m_Level;
            }
            protected set
            {
                m_Level = value;
            }
        }

        public int Type
        {
            get
            {
                Initialize();
                return m_Type;
            }
            protected set
            {
                m_Type = value;
            }
        }

        public int LevelId
        {
            get
            {
                Initialize();
                return m_LevelId;
            }
            protected set
            {
                m_LevelId = value;
            }
        }

        public string SpeakOut
        {
            get
            {
                Initialize();
                return m_SpeakOut;
            }
            protected set
            {
                m_SpeakOut = value;
            }
        }

        public string SpeakInt
        {
            get
            {
                Initialize();
                return m_SpeakInt;
            }
            protected set
            {
                m_SpeakInt = value;
            }
        }

        public ItemType BonusType1
        {
            get
            {
                Initialize();
                return m_BonusType1;
            }
            protected set
            {
                m_BonusType1 = value;
            }
        }

        public int BonusNum1
        {
            get
            {
                Initialize();
                return m_BonusNum1;
            }
            protected set
            {
                m_BonusNum1 = value;
            }
        }

        public int BonusId1
        {
            get
            {
                Initialize();
                return m_BonusId1;
            }
            protected set
            {
                m_BonusId1 = value;
            }
        }

        public ItemType BonusType2
        {
            get
            {
                Initialize();
                return m_BonusType2;
            }
            protected set
            {
                m_BonusType2 = value;
            }
        }

        public int BonusNum2
        {
            get
            {
                Initialize();
                return m_BonusNum2;
            }
            protected set
            {
                m_BonusNum2 = value;
            }
        }

        public int BonusId2
        {
            get
            {
                Initialize();
                return m_BonusId2;
            }
            protected set
            {
                m_BonusId2 = value;
            }
        }

        public ItemType BonusType3
        {
            get
            {
                Initialize();
                return m_BonusType3;
            }
            protected set
            {
                m_BonusType3 = value;
            }
        }

        public int BonusNum3
        {
            get
            {
                Initialize();
                return m_BonusNum3;
            }
            protected set
            {
                m_BonusNum3 = value;
            }
        }

        public int BonusId3
        {
            get
            {
                Initialize();
                return m_BonusId3;
            }
            protected set
            {
                m_BonusId3 = value;
            }
        }

        /// <summary>
        /// This row type sets m_HasBonus to true, where LevelTemplate, LodesConfig and the maze
        /// configs set it to false.
        /// </summary>
        public LodeBossConfig()
        {
			m_HasBonus = true;
        }

        /// <summary>
        /// Reads every column once and parses the three bonus type columns into ItemType through
        /// QueryEnum. It writes through the setters so that no getter re-enters this method partway
        /// through the load.
        /// </summary>
        public override bool Initialize()
        {
			if (m_Initialized)
			{
				return false;
			}
            Level = QueryInt("Level");
            Type = QueryInt("Type");
            LevelId = QueryInt("LevelId");
            SpeakOut = QueryString("SpeakOut");
            SpeakInt = QueryString("SpeakInt");
            BonusType1 = QueryEnum<ItemType>("BonusType1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId1 = QueryInt("BonusId1");
            BonusType2 = QueryEnum<ItemType>("BonusType2");
            BonusNum2 = QueryInt("BonusNum2");
            BonusId2 = QueryInt("BonusId2");
            BonusType3 = QueryEnum<ItemType>("BonusType3");
            BonusNum3 = QueryInt("BonusNum3");
            BonusId3 = QueryInt("BonusId3");

            return base.Initialize();
        }
    }
}
