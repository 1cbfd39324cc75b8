/*
 * Defines house task rows, each with a group, task id, condition, reset value and a single bonus
 * pair, and the category that exposes them through a static Instance after EndInit. Properties
 * load lazily: the first getter call runs Initialize, which reads all six keys and then calls the
 * base.
 */
using System;

namespace ETHotfix
{
	[ETModel.ConfigAttribute(-1073741568)]
	public class SpringOutingHouseTaskConfigCategory: ThemeTaskConfigCategory
	{
		public SpringOutingHouseTaskConfigCategory(){}
		
		public static SpringOutingHouseTaskConfigCategory Instance;
		
		public override Type ConfigType => typeof(SpringOutingHouseTaskConfig);
		public override string ConfigFile => "Theme/SpringOutingHouseTaskConfig";
		public override void EndInit()
		{
		    base.EndInit();
		    Instance = this;
		}
	}
	
	public class SpringOutingHouseTaskConfig : ThemeTaskConfig
	{
		protected int m_Group;
		protected int m_TaskId;
		protected int m_Cond;
		protected int m_Reset;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		
		public override int Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }
		public override int TaskId { get { Initialize(); return m_TaskId; } protected set { m_TaskId = value; } }
		public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
		/// <summary>
		/// Reset overrides a ThemeTaskConfig member here; the draw task rows in the same family do
		/// not override it.
		/// </summary>
		public override int Reset { get { Initialize(); return m_Reset; } protected set { m_Reset = value; } }
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
		
		public SpringOutingHouseTaskConfig() { m_HasBonus = true; }

		public override bool Initialize()
		{
		    if (m_Initialized)
		    {
		        return false;
		    }

		    // The order of these reads does not matter to this class: each assigns one field and
		    // none reads another.
		    Group = QueryInt("Group");
		    TaskId = QueryInt("TaskId");
		    Cond = QueryInt("Cond");
		    Reset = QueryInt("Reset");
		    BonusId1 = QueryInt("BonusId1");
		    BonusNum1 = QueryInt("BonusNum1");

		    return base.Initialize();
		}

	}
}
