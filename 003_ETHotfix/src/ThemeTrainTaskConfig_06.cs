/*
 * Binds Theme/ThemeTrainTaskConfig_06 to typed task rows. The category supplies the row type and
 * file path and exposes itself through a static Instance. Each row defers reading its ten integer
 * columns until a getter first calls Initialize.
 */
using ETModel;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization;
using System;

namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class ThemeTrainTaskConfig_06Category : ThemeTaskConfigCategory
	{
		public static ThemeTrainTaskConfig_06Category Instance;
        public override Type ConfigType { get { return typeof(ThemeTrainTaskConfig_06); } }
        public override string ConfigFile { get { return "Theme/ThemeTrainTaskConfig_06"; } }

        public override void EndInit()
		{
            base.EndInit();
            // This runs after base.EndInit, so the published reference appears only after base
            // setup. Another object that reaches EndInit later overwrites it.
            Instance = this;
		}
	}
	
	public class ThemeTrainTaskConfig_06: ThemeTaskConfig
	{		
				
		protected int m_Group;
		protected int m_TaskId;
		protected int m_Cond;
		protected int m_TaskArg;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;
				
				
		/// <summary>
		/// Group through TaskArg override base members, so a virtual read from base code loads the
		/// bonus columns too.
		/// </summary>
		public override int Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }
		public override int TaskId { get { Initialize(); return m_TaskId; } protected set { m_TaskId = value; } }
		public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
		public override int TaskArg { get { Initialize(); return m_TaskArg; } protected set { m_TaskArg = value; } }
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
		public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
		public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
		public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
		public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }
		
		public ThemeTrainTaskConfig_06() : base()
		{
			// This applies to each row from construction, ahead of any column query.
			m_HasBonus = true;
		}
			
		public override bool Initialize()
		{
			// Rows that are already loaded return false here and keep their stored values.
			if (m_Initialized)
				return false;

            Group = this.QueryInt("Group");
            TaskId = this.QueryInt("TaskId");
            Cond = this.QueryInt("Cond");
            TaskArg = this.QueryInt("TaskArg");
            BonusId1 = this.QueryInt("BonusId1");
            BonusNum1 = this.QueryInt("BonusNum1");
            BonusId2 = this.QueryInt("BonusId2");
            BonusNum2 = this.QueryInt("BonusNum2");
            BonusId3 = this.QueryInt("BonusId3");
            BonusNum3 = this.QueryInt("BonusNum3");

            // This is reached after all ten fields are filled, and only on that path does the base
            // Initialize run.
            return base.Initialize();
		}  
	}
}
