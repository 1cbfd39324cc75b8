/*
 * Defines a config category and its row type for draw prop entries. The category tells its base
 * which row type and data name to use, and publishes itself through a static field once its
 * initialization ends. Each row fills its fields lazily: every property getter first calls
 * Initialize, which reads all seven values by key and then defers to the base class.
 */
using System;

namespace ETHotfix
{
	[ETModel.ConfigAttribute(1073752320)]
	public class SpringOutingDrawPropConfigCategory: ThemeDrawPropConfigCategory
	{
		public SpringOutingDrawPropConfigCategory(){}
		
		/// <summary>
		/// Null until EndInit has run; each later EndInit call replaces it with that category.
		/// </summary>
		public static SpringOutingDrawPropConfigCategory Instance;
		
		public override Type ConfigType => typeof(SpringOutingDrawPropConfig);
		public override string ConfigFile => "Theme/SpringOutingDrawPropConfig";
		public override void EndInit()
		{
		    // Base initialization runs first, so Instance is only published after the base
		    // category has finished.
		    base.EndInit();
		    Instance = this;
		}
	}
	
	public class SpringOutingDrawPropConfig : ThemeDrawPropConfig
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
		/// Marks this row type as having no bonus pairs, unlike the Spring Outing rows that carry
		/// BonusId/BonusNum slots.
		/// </summary>
		public SpringOutingDrawPropConfig() { m_HasBonus = false; }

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
		    Prop = QueryFloat("Prop");
		    IsShow = QueryBoolean("IsShow");
		    IsBroadcast = QueryBoolean("IsBroadcast");

		    return base.Initialize();
		}

	}
}
