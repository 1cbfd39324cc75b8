namespace ETHotfix
{
	/// <summary>
	/// Holds one weighted draw entry: Group, ItemId, Num and Weight as integers, Prop as a float
	/// and IsShow and IsBroadcast as flags, all overriding ThemeDrawPropConfig members. Any getter
	/// triggers Initialize, which loads all seven columns the first time and returns false once
	/// m_Initialized is set.
	/// </summary>
	public class CarnivalDrawPropConfig : ThemeDrawPropConfig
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
		
		protected int m_Num;
		public override int Num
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
		
		protected int m_Weight;
		public override int Weight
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
		
		protected float m_Prop;
		public override float Prop
		{
			get 
			{
				Initialize();
				return m_Prop; 
			}
			protected set 
			{
				m_Prop = value; 
			}
		}
		
		protected bool m_IsShow;
		public override bool IsShow
		{
			get 
			{
				Initialize();
				return m_IsShow; 
			}
			protected set 
			{
				m_IsShow = value; 
			}
		}
		
		protected bool m_IsBroadcast;
		public override bool IsBroadcast
		{
			get 
			{
				Initialize();
				return m_IsBroadcast; 
			}
			protected set 
			{
				m_IsBroadcast = value; 
			}
		}
		#endregion
		
		#region 方法

		public CarnivalDrawPropConfig()
		{
		// The row has no bonus id/count columns, so the flag is cleared.
		m_HasBonus = false;
		
		}

		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			Group = QueryInt("Group");

			ItemId = QueryInt("ItemId");

			Num = QueryInt("Num");

			Weight = QueryInt("Weight");

			// Prop is read by QueryFloat, and the two flags below by QueryBoolean, while the rest
			// use QueryInt; each key string must match its column name.
			Prop = QueryFloat("Prop");

			IsShow = QueryBoolean("IsShow");

			IsBroadcast = QueryBoolean("IsBroadcast");

			return base.Initialize();
		}
		#endregion
	}
}
