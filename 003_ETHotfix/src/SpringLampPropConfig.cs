/*
 * Defines a weighted item table for the lamp. SpringLampPropConfigCategory, built on
 * ThemeDrawPropConfigCategory, binds SpringLampPropConfig to "Theme/SpringLampPropConfig" and
 * publishes itself through Instance after EndInit. Each row loads on first read: Initialize fills
 * Group, ItemId, Num and Weight as ints, Prop as a float and IsShow and IsBroadcast as booleans,
 * then calls base.Initialize. Unlike the other rows, this one sets m_HasBonus to false.
 */
using ETModel;

namespace ETHotfix
{
	[Config((int) ((1 << 31) | (1 << 30) | (1 << 8)))]
	public class SpringLampPropConfigCategory : ThemeDrawPropConfigCategory
	{
		/// <summary>
		/// Null until EndInit has finished; reassigned each time EndInit runs.
		/// </summary>
		public static SpringLampPropConfigCategory Instance;

		public override System.Type ConfigType
		{
			get { return typeof(SpringLampPropConfig); }
		}

		public override string ConfigFile
		{
			get { return "Theme/SpringLampPropConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	
	public class SpringLampPropConfig: ThemeDrawPropConfig
    {
		protected int m_Group;
		public override int Group
        {
			get { Initialize(); return  m_Group; }
			protected set { m_Group = value; }
		}
		
		protected int m_ItemId;
		public override int ItemId
        {
			get { Initialize(); return  m_ItemId; }
			protected set { m_ItemId = value; }
		}
		
		protected int m_Num;
		public override int Num
        {
			get { Initialize(); return  m_Num; }
			protected set { m_Num = value; }
		}
		
		protected int m_Weight;
		public override int Weight
        {
			get { Initialize(); return  m_Weight; }
			protected set { m_Weight = value; }
		}
		
		/// <summary>
		/// Prop is the only float column, read through QueryFloat.
		/// </summary>
		protected float m_Prop;
		public override float Prop
        {
			get { Initialize(); return  m_Prop; }
			protected set { m_Prop = value; }
		}
		
		protected bool m_IsShow;
		public override bool IsShow
        {
			get { Initialize(); return  m_IsShow; }
			protected set { m_IsShow = value; }
		}
		
		protected bool m_IsBroadcast;
		public override bool IsBroadcast
        {
			get { Initialize(); return  m_IsBroadcast; }
			protected set { m_IsBroadcast = value; }
		}
		


        /// <summary>
        /// Sets m_HasBonus to false, since this row has no BonusId/BonusNum columns.
        /// </summary>
        public SpringLampPropConfig()
        {
            m_HasBonus = false;
        }
		
		/// <summary>
		/// Repeat calls return false; the first reads seven columns and returns the base result.
		/// </summary>
		public override bool Initialize()
        {
			if (m_Initialized)
            {
                return false;
            }
			this.Group = QueryInt("Group");
			this.ItemId = QueryInt("ItemId");
			this.Num = QueryInt("Num");
			this.Weight = QueryInt("Weight");
			this.Prop = QueryFloat("Prop");
			this.IsShow = QueryBoolean("IsShow");
			this.IsBroadcast = QueryBoolean("IsBroadcast");
			return base.Initialize();
		}		
	}
}
