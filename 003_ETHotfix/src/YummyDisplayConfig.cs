/*
 * Loads the Theme/YummyDisplayConfig table as assignment rows that are filled on first access. The
 * category stores itself in Instance once base EndInit finishes. Each row getter runs Initialize
 * first. Initialize reads Group, Type and ItemId with QueryInt, and Output and Output2 as int and
 * Fix64 arrays, then hands off to the base Initialize.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class YummyDisplayConfigCategory : ThemeAssignConfigCategory
    {
		public static YummyDisplayConfigCategory Instance;
		
		public override Type ConfigType => typeof(YummyDisplayConfig);
		public override string ConfigFile => "Theme/YummyDisplayConfig";
			
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
    }

    public class YummyDisplayConfig : ThemeAssignConfig
    {
		protected int m_Group;
		protected int m_Type;
		protected int m_ItemId;
		protected int[] m_Output;
		protected Fix64[] m_Output2;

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

		public override Fix64[] Output2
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

		public YummyDisplayConfig()
		{
            // Unlike the other tables in this group, these rows are flagged as having no bonus.
            m_HasBonus = false;
		}

		public override bool Initialize()
		{
			// Returns false without touching the stored fields once the row is marked initialized.
			if (m_Initialized)
			{
				return false;
			}

			Group = QueryInt("Group");
			Type = QueryInt("Type");
			ItemId = QueryInt("ItemId");
			// Output and Output2 come from separate columns, and this code does not compare their
			// lengths.
			Output = QueryIntArrayS("Output");
			Output2 = QueryFix64ArrayS("Output2");
			return base.Initialize();
		}
    }
}
