/*
 * Loads maze remains rows and, for rows of Type 1 only, keeps their ids grouped by pool and
 * quality. OnInitialized sorts those ids into three dictionaries, one for each Pool value 1 to 3,
 * each keyed by the Quality column. CopyRemains then appends one such id list to a caller's list.
 * Rows of any other Type or Pool are left out of the pools but remain in the base category's dict.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [ConfigAttribute((int) ConfigSection.Client)]
	public class MazeRemainsConfigCategory : ACategory<MazeRemainsConfig>
	{
		/// <summary>
		/// Pools 1, 2 and 3 in that order. Each maps a Quality number to the ids of matching Type 1
		/// rows, in the order they were visited.
		/// </summary>
		private Dictionary<int, List<int>> m_Pool1, m_Pool2, m_Pool3;
		public static MazeRemainsConfigCategory Instance;

		protected override void OnInitialized()
		{
			base.OnInitialized();
			m_Pool1=new Dictionary<int, List<int>>();
			m_Pool2=new Dictionary<int, List<int>>();
			m_Pool3=new Dictionary<int, List<int>>();
			dict.Foreach((key,value)=>
			{
				// Rows whose Type is not 1, and Type 1 rows whose Pool is not 1, 2 or 3, are
				// skipped.
				if (value.Type == 1)
				{
					switch (value.Pool)
					{
						case 1:
							if (!m_Pool1.ContainsKey(value.Quality))
							{
								m_Pool1.Add(value.Quality, new List<int>());
							}

							m_Pool1[value.Quality].Add(value.Id);
							break;
						case 2:
							if (!m_Pool2.ContainsKey(value.Quality))
							{
								m_Pool2.Add(value.Quality, new List<int>());
							}

							m_Pool2[value.Quality].Add(value.Id);
							break;
						case 3:
							if (!m_Pool3.ContainsKey(value.Quality))
							{
								m_Pool3.Add(value.Quality, new List<int>());
							}

							m_Pool3[value.Quality].Add(value.Id);
							break;
					}
				}
			});
		}

		/// <summary>
		/// tyep picks the pool (1 to 3), and quality is cast to int to find the list, so Quality
		/// enum values must equal the Quality column numbers. Ids are appended without clearing
		/// list, so a reused list keeps its earlier entries. Any other tyep adds nothing. A quality
		/// with no Type 1 row in that pool makes the dictionary indexer throw KeyNotFoundException.
		/// Example: if pool 2 holds ids 201 and 205 at quality 3, CopyRemains(2, (Quality)3, list)
		/// adds 201 then 205.
		/// </summary>
		public void CopyRemains(int tyep,Quality quality, List<int> list)
		{
			switch (tyep)
			{
				case 1:
					foreach (int i in m_Pool1[(int) quality])
					{
						list.Add(i);
					}
					break;
				case 2:
					foreach (int i in m_Pool2[(int) quality])
					{
						list.Add(i);
					}
					break;
					case 3:
						foreach (int i in m_Pool3[(int) quality])
						{
							list.Add(i);
						}
						break;
			}
		}

		public override Type ConfigType => typeof(MazeRemainsConfig);

		public override string ConfigFile => "MazeRemainsConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

    /// <summary>
    /// One remains row. Attr and AttrValue are read as two separate arrays, with AttrValue parsed
    /// into Fix64.
    /// </summary>
    public class MazeRemainsConfig : IConfig
    {
        protected string[] m_IntValue;

        protected int m_Group;

        protected int m_Quality;

        protected int m_Type;

        protected int m_Pool;

        protected int m_Weight;
        protected int m_JobTip;
        protected int m_Achieve;

        protected string[] m_Attr;

        protected Fix64[] m_AttrValue;

        protected string m_Behave;

        public string[] IntValue
        {
            get
            {
                Initialize();
                return m_IntValue;
            }
            protected set
            {
                m_IntValue = value;
            }
        }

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

        public int Quality
        {
            get
            {
                Initialize();
                return m_Quality;
            }
            protected set
            {
                m_Quality = value;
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

        public int Pool
        {
            get
            {
                Initialize();
                return m_Pool;
            }
            protected set
            {
                m_Pool = value;
            }
        }

        public int Weight
        {
            get
            {
                Initialize();
                return m_Weight;
            }
            protected set
            {
                m_Weight = value;
            }
        }

        public int JobTip
        {
            get
            {
                Initialize();
                return m_JobTip;
            }
            protected set
            {
                m_JobTip = value;
            }
        }
        public int Achieve
        {
            get
            {
                Initialize();
                return m_Achieve;
            }
            protected set
            {
                m_Achieve = value;
            }
        }

        public string[] Attr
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

        public Fix64[] AttrValue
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

        public string Behave
        {
            get
            {
                Initialize();
                return m_Behave;
            }
            protected set
            {
                m_Behave = value;
            }
        }

        public MazeRemainsConfig()
        {
			m_HasBonus = false;
        }

        /// <summary>
        /// Fills every column once, on the first getter call. The Type, Pool and Quality read here
        /// are what OnInitialized uses to place the row's Id.
        /// </summary>
        public override bool Initialize()
        {
			if (m_Initialized)
			{
				return false;
			}
            IntValue = QueryStringArrayS("IntValue");
            Group = QueryInt("Group");
            Quality = QueryInt("Quality");
            Type = QueryInt("Type");
            Pool = QueryInt("Pool");
            Weight = QueryInt("Weight");
            JobTip = QueryInt("JobTip");
            Achieve = QueryInt("Achieve");
            Attr = QueryStringArrayS("Attr");
            AttrValue = QueryFix64ArrayS("AttrValue");
            Behave = QueryString("Behave");

            return base.Initialize();
        }
    }
}
