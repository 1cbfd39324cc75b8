/*
 * Loads maze match rows and indexes them by storey, level and battle count for direct lookup.
 * OnInitialized builds a three-level dictionary from every row, and GetConfig walks it, returning
 * null as soon as any key is missing. Level 3 is special-cased, so its rows are always looked up
 * under battle count 0. Instance is set only after EndInit.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [ConfigAttribute((int) ConfigSection.Client)]
	public class MazeMatchConfigCategory : ACategory<MazeMatchConfig>
	{
		/// <summary>
		/// Storey to Level to BattleCount to row. The inner dictionaries are created on first use
		/// of each storey and each level.
		/// </summary>
		private Dictionary<int, Dictionary<int, Dictionary<int, MazeMatchConfig>>> m_Pool;
		public static MazeMatchConfigCategory Instance;

		protected override void OnInitialized()
		{
			base.OnInitialized();
			
			m_Pool=new Dictionary<int, Dictionary<int, Dictionary<int, MazeMatchConfig>>>();
			dict.Foreach((key,value)=>
			{
				if (!m_Pool.ContainsKey(value.Storey))
				{
					m_Pool.Add(value.Storey, new Dictionary<int, Dictionary<int, MazeMatchConfig>>());
				}

				if (!m_Pool[value.Storey].ContainsKey(value.Level))
				{
					m_Pool[value.Storey].Add(value.Level, new Dictionary<int, MazeMatchConfig>());
				}

				// Uses indexer assignment rather than Add, so two rows with the same storey, level
				// and battle count do not throw. The row visited last is kept.
				m_Pool[value.Storey][value.Level][value.BattleCount] = value;
			});

		}

		/// <summary>
		/// Example: GetConfig(2, 3, 5) replaces count with 0 and returns the row at storey 2, level
		/// 3, battle count 0, while GetConfig(2, 1, 5) needs a row with battle count 5. m_Pool must
		/// already exist, so OnInitialized has to run first.
		/// </summary>
		public MazeMatchConfig GetConfig(int storey, int level,int count)
		{
			if (level == 3)
			{
				count = 0;
			}

			if (m_Pool.ContainsKey(storey) && m_Pool[storey].ContainsKey(level) &&
			    m_Pool[storey][level].ContainsKey(count))
			{
				return m_Pool[storey][level][count];
			}

			return null;
		}

       
		public override Type ConfigType => typeof(MazeMatchConfig);

		public override string ConfigFile => "MazeMatchConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

    public class MazeMatchConfig : IConfig
    {
        protected int m_Storey;

        protected int m_Level;

        protected int m_BattleCount;

        protected int m_Start;

        protected int m_End;

        protected int m_TempStart;

        protected int m_TempEnd;

        public int Storey
        {
            get
            {
                Initialize();
                return m_Storey;
            }
            protected set
            {
                m_Storey = value;
            }
        }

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

        public int BattleCount
        {
            get
            {
                Initialize();
                return m_BattleCount;
            }
            protected set
            {
                m_BattleCount = value;
            }
        }

        public int Start
        {
            get
            {
                Initialize();
                return m_Start;
            }
            protected set
            {
                m_Start = value;
            }
        }

        public int End
        {
            get
            {
                Initialize();
                return m_End;
            }
            protected set
            {
                m_End = value;
            }
        }

        public int TempStart
        {
            get
            {
                Initialize();
                return m_TempStart;
            }
            protected set
            {
                m_TempStart = value;
            }
        }

        public int TempEnd
        {
            get
            {
                Initialize();
                return m_TempEnd;
            }
            protected set
            {
                m_TempEnd = value;
            }
        }

        public MazeMatchConfig()
        {
			m_HasBonus = false;
        }

        /// <summary>
        /// Reads all seven int columns once. Start, End, TempStart and TempEnd are stored as given,
        /// with no range check between them.
        /// </summary>
        public override bool Initialize()
        {
			if (m_Initialized)
			{
				return false;
			}
            Storey = QueryInt("Storey");
            Level = QueryInt("Level");
            BattleCount = QueryInt("BattleCount");
            Start = QueryInt("Start");
            End = QueryInt("End");
            TempStart = QueryInt("TempStart");
            TempEnd = QueryInt("TempEnd");

            return base.Initialize();
        }
    }
}
