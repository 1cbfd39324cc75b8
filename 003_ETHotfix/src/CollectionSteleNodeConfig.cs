using NLog;

namespace ETHotfix
{
	public class CollectionSteleNodeConfig : ETModel.IConfig
	{
		protected int m_Icon;
		protected int m_CostItem;
		protected bool m_Begin;
		protected int m_CostNum;
		protected string m_Attr1;
		/// <summary>
		/// Attr1 to Attr3 are strings and AttrValue1 to AttrValue3 are Fix64. AttrIcon is a single
		/// string with no numbered counterpart.
		/// </summary>
		protected string m_AttrIcon;
		protected Fix64 m_AttrValue1;
		protected string m_Attr2;
		protected Fix64 m_AttrValue2;
		protected string m_Attr3;
		protected Fix64 m_AttrValue3;
		
		public int Icon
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
		
		public int CostItem
		{
			get
			{
				Initialize();
				return m_CostItem;
			}
			protected set
			{
				m_CostItem = value;
			}
		}
		
		public bool Begin
		{
			get
			{
				Initialize();
				return m_Begin;
			}
			protected set
			{
				m_Begin = value;
			}
		}
		
		public int CostNum
		{
			get
			{
				Initialize();
				return m_CostNum;
			}
			protected set
			{
				m_CostNum = value;
			}
		}
		
		public string Attr1
		{
			get
			{
				Initialize();
				return m_Attr1;
			}
			protected set
			{
				m_Attr1 = value;
			}
		}
		
		public string AttrIcon
		{
			get
			{
				Initialize();
				return m_AttrIcon;
			}
			protected set
			{
				m_AttrIcon = value;
			}
		}
		
		public Fix64 AttrValue1
		{
			get
			{
				Initialize();
				return m_AttrValue1;
			}
			protected set
			{
				m_AttrValue1 = value;
			}
		}
		
		public string Attr2
		{
			get
			{
				Initialize();
				return m_Attr2;
			}
			protected set
			{
				m_Attr2 = value;
			}
		}
		
		public Fix64 AttrValue2
		{
			get
			{
				Initialize();
				return m_AttrValue2;
			}
			protected set
			{
				m_AttrValue2 = value;
			}
		}
		
		public string Attr3
		{
			get
			{
				Initialize();
				return m_Attr3;
			}
			protected set
			{
				m_Attr3 = value;
			}
		}
		
		public Fix64 AttrValue3
		{
			get
			{
				Initialize();
				return m_AttrValue3;
			}
			protected set
			{
				m_AttrValue3 = value;
			}
		}
		

		public CollectionSteleNodeConfig()
		{
			m_HasBonus = false;
		}
	
		public override bool Initialize()
	    {
	        // Returns false early when m_Initialized is set, leaving the loaded values untouched.
	        if (m_Initialized)
	        {
	            return false;
	        }

			Icon = QueryInt("Icon");
			CostItem = QueryInt("CostItem");
			// Begin is the only boolean column, so it is read through QueryBoolean rather than
			// QueryInt.
			Begin = QueryBoolean("Begin");
			CostNum = QueryInt("CostNum");
			Attr1 = QueryString("Attr1");
			AttrIcon = QueryString("AttrIcon");
			AttrValue1 = QueryFix64("AttrValue1");
			Attr2 = QueryString("Attr2");
			AttrValue2 = QueryFix64("AttrValue2");
			Attr3 = QueryString("Attr3");
			AttrValue3 = QueryFix64("AttrValue3");
            // base.Initialize runs only after every column is stored.
            return base.Initialize();
	    }

	}
}
