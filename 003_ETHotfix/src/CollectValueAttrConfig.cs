using NLog;

namespace ETHotfix
{
	/// <summary>
	/// Overrides Attr and Value from BaseAttrConfig, so base-class attribute code reads these
	/// lazily loaded fields.
	/// </summary>
	public class CollectValueAttrConfig : BaseAttrConfig
	{
		protected string m_Attr;
		protected Fix64 m_Value;
		protected int m_Cond;
		
		/// <summary>
		/// An override of the base member; its getter still forces Initialize first.
		/// </summary>
		public override string Attr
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
		
		public override Fix64 Value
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
		
		/// <summary>
		/// Cond is specific to this table and is not part of BaseAttrConfig.
		/// </summary>
		public int Cond
		{
			get
			{
				Initialize();
				return m_Cond;
			}
			protected set
			{
				m_Cond = value;
			}
		}
		

		public CollectValueAttrConfig()
		{
			m_HasBonus = false;
		}
	
		/// <summary>
		/// Attr, Value and Cond are read once, on first access.
		/// </summary>
		public override bool Initialize()
	    {
	        if (m_Initialized)
	        {
	            return false;
	        }

			Attr = QueryString("Attr");
			Value = QueryFix64("Value");
			Cond = QueryInt("Cond");
            return base.Initialize();
	    }

	}
}
