/*
 * Defines surprise prop rows and their category, with the same shape as the draw prop rows: group,
 * item id, count, weight, a float Prop and two flags. The category publishes itself in Instance
 * after EndInit. Each row loads all seven values by key on the first property read through
 * Initialize, then calls the base.
 */
using System;

namespace ETHotfix
{
	[ETModel.ConfigAttribute(-1073741568)]
	public class SpringOutingSurprisePropConfigCategory: ThemeDrawPropConfigCategory
	{
		public SpringOutingSurprisePropConfigCategory(){}
		
		public static SpringOutingSurprisePropConfigCategory Instance;
		
		public override Type ConfigType => typeof(SpringOutingSurprisePropConfig);
		public override string ConfigFile => "Theme/SpringOutingSurprisePropConfig";
		public override void EndInit()
		{
		    base.EndInit();
		    Instance = this;
		}
	}
	
	public class SpringOutingSurprisePropConfig : ThemeDrawPropConfig
	{
		protected int m_Group;
		protected int m_ItemId;
		protected int m_Num;
		protected int m_Weight;
		protected float m_Prop;
		protected bool m_IsShow;
		protected bool m_IsBroadcast;
		
		public override int Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }
		public override int ItemId { get { Initialize(); return m_ItemId; } protected set { m_ItemId = value; } }
		public override int Num { get { Initialize(); return m_Num; } protected set { m_Num = value; } }
		public override int Weight { get { Initialize(); return m_Weight; } protected set { m_Weight = value; } }
		public override float Prop { get { Initialize(); return m_Prop; } protected set { m_Prop = value; } }
		public override bool IsShow { get { Initialize(); return m_IsShow; } protected set { m_IsShow = value; } }
		public override bool IsBroadcast { get { Initialize(); return m_IsBroadcast; } protected set { m_IsBroadcast = value; } }
		
		/// <summary>
		/// This row type has no bonus pairs, so the flag is false.
		/// </summary>
		public SpringOutingSurprisePropConfig() { m_HasBonus = false; }

		public override bool Initialize()
		{
		    if (m_Initialized)
		    {
		        return false;
		    }

		    // Assigned through setters; using a getter here would re-enter Initialize before the
		    // flag is set.
		    Group = QueryInt("Group");
		    ItemId = QueryInt("ItemId");
		    Num = QueryInt("Num");
		    Weight = QueryInt("Weight");
		    // Prop is the only float column and uses QueryFloat; IsShow and IsBroadcast use
		    // QueryBoolean.
		    Prop = QueryFloat("Prop");
		    IsShow = QueryBoolean("IsShow");
		    IsBroadcast = QueryBoolean("IsBroadcast");

		    return base.Initialize();
		}

	}
}
