/*
 * Describes one display row: the integers Group, Type and ItemId plus two arrays, Output of ints
 * and Output2 of Fix64 values, all overriding ThemeAssignConfig members. The first getter call
 * runs Initialize, which fills every field from its column and then defers to the base.
 */
namespace ETHotfix
{
	public class CarnivalDisplayConfig : ThemeAssignConfig
	{
	
		#region 字段属性

				protected int m_Group;
		public override int Group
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
		
		protected int m_Type;
		public override int Type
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
		
		protected int m_ItemId;
		public override int ItemId
		{
			get 
			{
				Initialize();
				return m_ItemId; 
			}
			protected set 
			{
				m_ItemId = value; 
			}
		}
		
		protected int[] m_Output;
		public override int[] Output
		{
			get 
			{
				Initialize();
				return m_Output; 
			}
			protected set 
			{
				m_Output = value; 
			}
		}
		
		protected global::Fix64[] m_Output2;
		public override global::Fix64[] Output2
		{
			get 
			{
				Initialize();
				return m_Output2; 
			}
			protected set 
			{
				m_Output2 = value; 
			}
		}
		#endregion
		
		#region 方法

		public CarnivalDisplayConfig()
		{
		// This row declares no bonus columns, so the flag is false.
		m_HasBonus = false;
		
		}

		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			Group = QueryInt("Group");

			Type = QueryInt("Type");

			ItemId = QueryInt("ItemId");

			// The getters hand out the stored arrays by reference, so a caller that changes an
			// element changes the cached row.
			Output = QueryIntArrayS("Output");

			Output2 = QueryFix64ArrayS("Output2");

			return base.Initialize();
		}
		#endregion
	}
}
