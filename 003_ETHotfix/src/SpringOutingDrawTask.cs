/*
 * Holds task rows for the draw event and the category that publishes them through a static
 * Instance after EndInit. A row's fields stay at their defaults until a property is read. That
 * read calls Initialize, which fetches the group, task id, condition and three bonus id/count
 * pairs by key before calling the base Initialize.
 */
using System;

namespace ETHotfix
{
	[ETModel.ConfigAttribute(-1073741568)]
	public class SpringOutingDrawTaskConfigCategory: ThemeTaskConfigCategory
	{
		public SpringOutingDrawTaskConfigCategory(){}
		
		public static SpringOutingDrawTaskConfigCategory Instance;
		
		public override Type ConfigType => typeof(SpringOutingDrawTaskConfig);
		public override string ConfigFile => "Theme/SpringOutingDrawTaskConfig";
		public override void EndInit()
		{
		    base.EndInit();
		    Instance = this;
		}
	}
	
	public class SpringOutingDrawTaskConfig : ThemeTaskConfig
	{
		protected int m_Group;
		protected int m_TaskId;
		protected int m_Cond;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;
		
		public override int Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }
		public override int TaskId { get { Initialize(); return m_TaskId; } protected set { m_TaskId = value; } }
		public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
		public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
		public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
		public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
		public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }
		
		/// <summary>
		/// Marks this row type as carrying bonus pairs; the draw prop rows set this to false.
		/// </summary>
		public SpringOutingDrawTaskConfig() { m_HasBonus = true; }

		public override bool Initialize()
		{
		    if (m_Initialized)
		    {
		        return false;
		    }

		    // Keys are literal strings, so renaming a property does not change which value it
		    // loads.
		    Group = QueryInt("Group");
		    TaskId = QueryInt("TaskId");
		    Cond = QueryInt("Cond");
		    BonusId1 = QueryInt("BonusId1");
		    BonusNum1 = QueryInt("BonusNum1");
		    BonusId2 = QueryInt("BonusId2");
		    BonusNum2 = QueryInt("BonusNum2");
		    BonusId3 = QueryInt("BonusId3");
		    BonusNum3 = QueryInt("BonusNum3");

		    // Returns the base result only on the first load; repeat calls stop at the guard above
		    // with false.
		    return base.Initialize();
		}

	}
}
