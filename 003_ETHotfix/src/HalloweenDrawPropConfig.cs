/*
 * Holds theme draw rows, each grouped by Group and naming an item and count, with an integer
 * Weight, a float Prop and two display flags. Every property overrides a ThemeDrawPropConfig
 * member, so draw code can use the base type alone, and each getter loads the row on first read.
 * m_HasBonus is false for these rows, and the category sets Instance after base.EndInit.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config]
	public class HalloweenDrawPropConfigCategory : ThemeDrawPropConfigCategory
	{
		public static HalloweenDrawPropConfigCategory Instance;
		
	    public override Type ConfigType { get { return typeof (HalloweenDrawPropConfig); } }

	    public override string ConfigFile { get { return "Theme/HalloweenDrawPropConfig"; } }
	    
        public override void EndInit()
        {
			base.EndInit();
            Instance = this;
        }
    }

    public class HalloweenDrawPropConfig : ThemeDrawPropConfig
    {
		protected int m_Group;
		protected int m_ItemId;
		protected int m_Num;
		protected int m_Weight;
		protected float m_Prop;
		protected bool m_IsShow;
		protected bool m_IsBroadcast;
		public override int Group {
			get { Initialize(); return m_Group; }
			protected set { m_Group = value; }
		}
		public override int ItemId {
			get { Initialize(); return m_ItemId; }
			protected set { m_ItemId = value; }
		}
		public override int Num {
			get { Initialize(); return m_Num; }
			protected set { m_Num = value; }
		}
		/// <summary>
		/// Weight is an integer read by QueryInt, and Prop is a float read by QueryFloat. The code
		/// here does not relate the two.
		/// </summary>
		public override int Weight {
			get { Initialize(); return m_Weight; }
			protected set { m_Weight = value; }
		}
		public override float Prop {
			get { Initialize(); return m_Prop; }
			protected set { m_Prop = value; }
		}
		public override bool IsShow {
			get { Initialize(); return m_IsShow; }
			protected set { m_IsShow = value; }
		}
		public override bool IsBroadcast {
			get { Initialize(); return m_IsBroadcast; }
			protected set { m_IsBroadcast = value; }
		}
		
        public HalloweenDrawPropConfig():base()
        {
			m_HasBonus = false;
        }
		
		public override bool Initialize()
		{
            if (m_Initialized == true)
            {
                return false;
			}
			
			Group = QueryInt("Group");
			ItemId = QueryInt("ItemId");
			Num = QueryInt("Num");
			Weight = QueryInt("Weight");
			Prop = QueryFloat("Prop");
			// The two flags are read with QueryBoolean, and they are the last columns read before
			// base.Initialize.
			IsShow = QueryBoolean("IsShow");
			IsBroadcast = QueryBoolean("IsBroadcast");

            return base.Initialize();
		}
    }
}
