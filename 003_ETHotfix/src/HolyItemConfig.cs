/*
 * Holds one holy item's display row: a name, a max level, an icon, a description and two string
 * arrays of attribute entries. All are filled from named columns on the first getter call through
 * Initialize().
 */
using ETModel;
namespace ETHotfix
{
	public class HolyItemConfig : IConfig
	{
				protected string m_Name;
		protected int m_MaxLevel;
		protected string m_Icon;
		protected string m_Desc;
		/// <summary>
		/// Stored as string arrays here, whereas HolyItemAttrConfig keeps its BaseAttr and
		/// StageAttr as float arrays.
		/// </summary>
		protected string[] m_HolyItemBaseAttr;
		protected string[] m_HolyItemStageAttr;
		public string Name
		{
				get
				{
						Initialize();
						return m_Name;
				}
				protected set
				{
						m_Name = value;
				}
		}
		public int MaxLevel
		{
				get
				{
						Initialize();
						return m_MaxLevel;
				}
				protected set
				{
						m_MaxLevel = value;
				}
		}
		public string Icon
		{
				get
				{
						Initialize();
						return m_Icon;
				}
				protected set
				{
						m_Icon = value;
				}
		}
		public string Desc
		{
				get
				{
						Initialize();
						return m_Desc;
				}
				protected set
				{
						m_Desc = value;
				}
		}
		public string[] HolyItemBaseAttr
		{
				get
				{
						Initialize();
						return m_HolyItemBaseAttr;
				}
				protected set
				{
						m_HolyItemBaseAttr = value;
				}
		}
		public string[] HolyItemStageAttr
		{
				get
				{
						Initialize();
						return m_HolyItemStageAttr;
				}
				protected set
				{
						m_HolyItemStageAttr = value;
				}
		}

		public HolyItemConfig()
		{
			m_HasBonus = false;
		}
		public override bool Initialize()
		{
				// Later calls return false at once; m_Initialized is never set in this class.
				if (m_Initialized)
				{
						return false;
				}
				// Each string literal must match a column name in the loaded data.
				Name = QueryString("Name");
		MaxLevel = QueryInt("MaxLevel");
		Icon = QueryString("Icon");
		Desc = QueryString("Desc");
		HolyItemBaseAttr = QueryStringArrayS("HolyItemBaseAttr");
		HolyItemStageAttr = QueryStringArrayS("HolyItemStageAttr");

				return base.Initialize();
		}
		
	}
}
