/*
 * Describes a chapter row with No, Loops, Star and a Fix64 Attr, filled by Initialize on the first
 * getter call. The constructor sets m_HasBonus to false, marking the row as carrying no bonus.
 */
using ETModel;

namespace ETHotfix
{
	public class RallyMatchChapterConfig : ThemeConfig 
	{
		protected int m_No;
		protected int m_Loops;
		protected int m_Star;
		/// <summary>
		/// Attr is read with QueryFix64, so it holds a Fix64 value rather than an int like the
		/// other fields.
		/// </summary>
		protected Fix64 m_Attr;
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
		public override int Loops{
			get
			{
				Initialize();
				return m_Loops;
			}
			protected set
			{
				m_Loops = value;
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
		public Fix64 Attr{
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

		public RallyMatchChapterConfig()
		{
			m_HasBonus = false;
		}

		public override bool Initialize()
		{
			if(m_Initialized)
				return false;
			No = QueryInt("No");
			Loops = QueryInt("Loops");
			Star = QueryInt("Star");
			Attr = QueryFix64("Attr");
			return base.Initialize();
		}
	}

}
