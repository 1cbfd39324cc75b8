/*
 * Loads the Theme/SpringShopTaskConfig table as a task category and defines its row type. The
 * category stores itself in Instance once base EndInit has run. Rows carry Group, No, TaskId,
 * Cond, TaskArg, Icon and three bonus pairs, all read lazily. Any getter calls Initialize, which
 * fills every field on its first pass and then defers to ThemeTaskConfig.Initialize.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class SpringShopTaskConfigCategory : ThemeTaskConfigCategory
    {
        /// <summary>
        /// Null until EndInit runs, then overwritten by each later EndInit.
        /// </summary>
        public static SpringShopTaskConfigCategory Instance;

        public override Type ConfigType => typeof(SpringShopTaskConfig);
        public override string ConfigFile => "Theme/SpringShopTaskConfig";

        public override void EndInit()
        {
			base.EndInit();
			// Published only after base.EndInit returns.
			Instance = this;
        }
    }

    public class SpringShopTaskConfig : ThemeTaskConfig
    {
		protected int m_Group;
		protected int m_No;
		protected int m_TaskId;
		protected int m_Cond;
		protected int m_TaskArg;
		protected string m_Icon;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;
		
		/// <summary>
		/// Reading any property, even Icon alone, first triggers Initialize and loads all twelve
		/// fields. The protected setters avoid Initialize.
		/// </summary>
		public override int Group { get { Initialize(); return m_Group; } protected set { m_Group = value; }}
		public override int No { get { Initialize(); return m_No; } protected set { m_No = value; }}
		public override int TaskId { get { Initialize(); return m_TaskId; } protected set { m_TaskId = value; }}
		public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; }}
		public override int TaskArg { get { Initialize(); return m_TaskArg; } protected set { m_TaskArg = value; }}
		public override string Icon { get { Initialize(); return m_Icon; } protected set { m_Icon = value; }}
		/// <summary>
		/// These bonus pairs exist only on this class.
		/// </summary>
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; }}
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; }}
		public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; }}
		public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; }}
		public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; }}
		public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; }}

		public SpringShopTaskConfig()
		{
			// Already true before the first Initialize.
			m_HasBonus = true;
		}

        public override bool Initialize()
        {
			// Once m_Initialized is true, returns false and leaves the fields as they are.
			if(m_Initialized)
			{
				return false;
			}
			Group = QueryInt("Group");
			No = QueryInt("No");
			TaskId = QueryInt("TaskId");
			Cond = QueryInt("Cond");
			TaskArg = QueryInt("TaskArg");
			// Icon is the only string column in this row.
			Icon = QueryString("Icon");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
            return base.Initialize();
        }
    }
}
