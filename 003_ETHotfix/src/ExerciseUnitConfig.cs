/*
 * Row type with Type, UnitId and a DData column named Other, all read from the row on the first
 * getter call. Other holds whatever QueryDataS returns, and the protected setters are called from
 * Initialize.
 */
using ETModel;

namespace ETHotfix
{
	public class ExerciseUnitConfig : IConfig
	{
		protected int m_Type;
		protected int m_UnitId;
		protected DData m_Other;
		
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
		public int UnitId
		{
			get
			{
				Initialize();
				return m_UnitId;
			}
			protected set
			{
				m_UnitId = value;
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
		public ExerciseUnitConfig()
		{
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			Type = QueryInt("Type");
			UnitId = QueryInt("UnitId");
			Other = QueryDataS("Other");
			return base.Initialize();
		}
	}
}
