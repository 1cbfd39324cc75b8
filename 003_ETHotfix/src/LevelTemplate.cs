/*
 * Holds one row of level data as a config entry whose fields load lazily: each public getter calls
 * Initialize first, and Initialize reads all columns from the row in one pass through the
 * inherited Query helpers.
 */
using ETModel;

namespace ETHotfix
{
	public class LevelTemplate : IConfig
	{
		protected int m_Wave;
		protected int m_UnitID;
		protected int m_Num;
		protected float[] m_Delay;
		protected bool m_Disable;
		protected bool m_IsTeam;
		protected DData m_Other;

		public DData GetDb()
		{
			return DB;
		}
		public int Wave
		{
			get
			{
				Initialize();
				return m_Wave;
			}
			protected set
			{
				m_Wave = value;
			}
		}

		public int UnitID
		{
			get
			{
				Initialize();
				return m_UnitID;
			}
			protected set
			{
				m_UnitID = value;
			}
		}

		public int Num
		{
			get
			{
				Initialize();
				return m_Num;
			}
			protected set
			{
				m_Num = value;
			}
		}

		public float[] Delay
		{
			get
			{
				Initialize();
				return m_Delay;
			}
			protected set
			{
				m_Delay = value;
			}
		}

		public bool Disable
		{
			get
			{
				Initialize();
				return m_Disable;
			}
			protected set
			{
				m_Disable = value;
			}
		}

		public bool IsTeam
		{
			get
			{
				Initialize();
				return m_IsTeam;
			}
			protected set
			{
				m_IsTeam = value;
			}
		}

		public DData Other
		{
			get
			{
				Initialize();
				return m_Other;
			}
			protected set
			{
				m_Other = value;
			}
		}

		public LevelTemplate()
		{
			m_HasBonus = false;
		}

        /// <summary>
        /// Returns false at once when m_Initialized is set, otherwise fills every field and defers
        /// to the base. Assignment goes through the protected setters, which never call Initialize,
        /// so loading cannot recurse back into this method.
        /// </summary>
        public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			Wave = QueryInt("Wave");
			UnitID = QueryInt("UnitID");
			Num = QueryInt("Num");
			Delay = QueryFloatArrayS("Delay");
			Disable = QueryBoolean("Disable");
			IsTeam = QueryBoolean("IsTeam");
			Other = QueryDataS("Other");

			return base.Initialize();
		}
	}
}
