/*
 * Describes a rally match row: No, Day, Star and seven rank values, Rank1 to Rank7. Every getter
 * calls Initialize first. Initialize returns false when m_Initialized is set; otherwise it copies
 * the ten columns in declaration order through setters that do not call back into it, then returns
 * base.Initialize. The constructor sets m_HasBonus to false, so the row has no reward pairs of its
 * own.
 */
using ETModel;

namespace ETHotfix
{
	public class RallyMatchConfig : ThemeConfig 
	{
		protected int m_No;
		protected int m_Day;
		protected int m_Star;
		/// <summary>
		/// Rank1 through Rank7 are separate int fields, each read from the column of the same name.
		/// Code that walks them must name each one, because no array or index covers them.
		/// </summary>
		protected int m_Rank1;
		protected int m_Rank2;
		protected int m_Rank3;
		protected int m_Rank4;
		protected int m_Rank5;
		protected int m_Rank6;
		protected int m_Rank7;
		public override int No{
			get
			{
				Initialize();
				return m_No;
			}
			protected set
			{
				m_No = value;
			}
		}
		public int Day{
			get
			{
				Initialize();
				return m_Day;
			}
			protected set
			{
				m_Day = value;
			}
		}
		public int Star{
			get
			{
				Initialize();
				return m_Star;
			}
			protected set
			{
				m_Star = value;
			}
		}
		public int Rank1{
			get
			{
				Initialize();
				return m_Rank1;
			}
			protected set
			{
				m_Rank1 = value;
			}
		}
		public int Rank2{
			get
			{
				Initialize();
				return m_Rank2;
			}
			protected set
			{
				m_Rank2 = value;
			}
		}
		public int Rank3{
			get
			{
				Initialize();
				return m_Rank3;
			}
			protected set
			{
				m_Rank3 = value;
			}
		}
		public int Rank4{
			get
			{
				Initialize();
				return m_Rank4;
			}
			protected set
			{
				m_Rank4 = value;
			}
		}
		public int Rank5{
			get
			{
				Initialize();
				return m_Rank5;
			}
			protected set
			{
				m_Rank5 = value;
			}
		}
		public int Rank6{
			get
			{
				Initialize();
				return m_Rank6;
			}
			protected set
			{
				m_Rank6 = value;
			}
		}
		public int Rank7{
			get
			{
				Initialize();
				return m_Rank7;
			}
			protected set
			{
				m_Rank7 = value;
			}
		}

		public RallyMatchConfig()
		{
			m_HasBonus = false;
		}

		public override bool Initialize()
		{
			if(m_Initialized)
				return false;
			No = QueryInt("No");
			Day = QueryInt("Day");
			Star = QueryInt("Star");
			Rank1 = QueryInt("Rank1");
			Rank2 = QueryInt("Rank2");
			Rank3 = QueryInt("Rank3");
			Rank4 = QueryInt("Rank4");
			Rank5 = QueryInt("Rank5");
			Rank6 = QueryInt("Rank6");
			Rank7 = QueryInt("Rank7");
			return base.Initialize();
		}
	}

}
