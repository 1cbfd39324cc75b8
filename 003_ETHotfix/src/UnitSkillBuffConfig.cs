/*
 * Holds a UnitSkillBuffConfig entry of nine integer columns plus BuffOther. BuffOther is read with
 * QueryDataS into an ETModel.DData rather than as a scalar. Every getter triggers Initialize, so
 * the columns load on first access. The protected setters write fields directly, so Initialize can
 * fill them without recursing into itself.
 */
namespace ETHotfix
{
	public class UnitSkillBuffConfig : ETModel.IConfig
	{
		protected int m_BuffId;
		protected int m_Value;
		protected int m_ValueAttr;
		protected int m_PropAttr;
		protected int m_AreaAttr;
		protected int m_DamagePercentAttr;
		protected int m_LastTimeAttr;
		protected int m_MaxCountAttr;
		/// <summary>
		/// This is the only non-integer column. Its content is whatever QueryDataS returns, and
		/// nothing here parses it further.
		/// </summary>
		protected ETModel.DData m_BuffOther;
		protected int m_SonBuff;

		public int BuffId
		{
			get
			{
				Initialize();
				return m_BuffId;
			}
			protected set
			{
				m_BuffId = value;
			}
		}
		public int Value
		{
			get
			{
				Initialize();
				return m_Value;
			}
			protected set
			{
				m_Value = value;
			}
		}
		public int ValueAttr
		{
			get
			{
				Initialize();
				return m_ValueAttr;
			}
			protected set
			{
				m_ValueAttr = value;
			}
		}
		public int PropAttr
		{
			get
			{
				Initialize();
				return m_PropAttr;
			}
			protected set
			{
				m_PropAttr = value;
			}
		}
		public int AreaAttr
		{
			get
			{
				Initialize();
				return m_AreaAttr;
			}
			protected set
			{
				m_AreaAttr = value;
			}
		}
		public int DamagePercentAttr
		{
			get
			{
				Initialize();
				return m_DamagePercentAttr;
			}
			protected set
			{
				m_DamagePercentAttr = value;
			}
		}
		public int LastTimeAttr
		{
			get
			{
				Initialize();
				return m_LastTimeAttr;
			}
			protected set
			{
				m_LastTimeAttr = value;
			}
		}
		public int MaxCountAttr
		{
			get
			{
				Initialize();
				return m_MaxCountAttr;
			}
			protected set
			{
				m_MaxCountAttr = value;
			}
		}
		public ETModel.DData BuffOther
		{
			get
			{
				Initialize();
				return m_BuffOther;
			}
			protected set
			{
				m_BuffOther = value;
			}
		}
		public int SonBuff
		{
			get
			{
				Initialize();
				return m_SonBuff;
			}
			protected set
			{
				m_SonBuff = value;
			}
		}

		public UnitSkillBuffConfig()
		{
			m_HasBonus = false;
		}

		/// <summary>
		/// Returns false once m_Initialized is set, so later getter calls cost only that check. On
		/// the first call each column is queried by a literal string, and that string, not the
		/// property name, decides which column is read.
		/// </summary>
		public override bool Initialize()
		{
			if(m_Initialized)
			{
				return false;
			}

			BuffId = QueryInt("BuffId");
			Value = QueryInt("Value");
			ValueAttr = QueryInt("ValueAttr");
			PropAttr = QueryInt("PropAttr");
			AreaAttr = QueryInt("AreaAttr");
			DamagePercentAttr = QueryInt("DamagePercentAttr");
			LastTimeAttr = QueryInt("LastTimeAttr");
			MaxCountAttr = QueryInt("MaxCountAttr");
			BuffOther = QueryDataS("BuffOther");
			SonBuff = QueryInt("SonBuff");

			return base.Initialize();
		}
	}
}
