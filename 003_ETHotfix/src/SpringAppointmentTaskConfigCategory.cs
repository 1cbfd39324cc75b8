/*
 * Declares a ThemeTaskConfigCategory for Theme/SpringAppointmentTaskConfig and its ThemeTaskConfig
 * row type. Group, Icon, TaskId and Cond override base members, so generic theme-task code reads
 * them through this row's lazy loader. VipBonus, VipNum and three BonusId/BonusNum pairs belong
 * only to this type. The first read of any property makes Initialize load all twelve columns;
 * after that the guard returns false and the getters serve stored values.
 */
using System;
using ETModel;
namespace ETHotfix
{
    using Fix64 = System.Int64;
    using Fix64Vec2 = ETModel.fntVector2;
    using Fix64Vec3 = ETModel.fntVector3;
    using Fix64Quaternion = ETModel.fntQuaternion;        
    [ConfigAttribute((int)AppType.ClientH | (int)AppType.ClientM | (int)AppType.ClientH | (int)AppType.Robot | (int)AppType.GameServer)]
    public class SpringAppointmentTaskConfigCategory: ThemeTaskConfigCategory
    {
	    public static SpringAppointmentTaskConfigCategory Instance;

	    public override Type ConfigType => typeof (SpringAppointmentTaskConfig);

        public override string ConfigFile => @"Theme/SpringAppointmentTaskConfig";

        public override void EndInit()
	    {
	        base.EndInit();
	        // Set after base.EndInit, so Instance stays null until the base has finished; a later
	        // instance overwrites it.
	        Instance = this;
	    }
    }

    public class SpringAppointmentTaskConfig : ThemeTaskConfig // 青梅会预约任务
    {
        protected int m_Group;

        protected string m_Icon;

        protected int m_TaskId;

        protected int m_Cond;

        protected int m_VipBonus;

        protected int m_VipNum;

        protected int m_BonusId1;

        protected int m_BonusNum1;

        protected int m_BonusId2;

        protected int m_BonusNum2;

        protected int m_BonusId3;

        protected int m_BonusNum3;

        public override int Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }

        /// <summary>
        /// Icon is the only string column, and it overrides the base property just as Group, TaskId
        /// and Cond do.
        /// </summary>
        public override string Icon { get { Initialize(); return m_Icon; } protected set { m_Icon = value; } }

        public override int TaskId { get { Initialize(); return m_TaskId; } protected set { m_TaskId = value; } }

        public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }

        public int VipBonus { get { Initialize(); return m_VipBonus; } protected set { m_VipBonus = value; } }

        public int VipNum { get { Initialize(); return m_VipNum; } protected set { m_VipNum = value; } }

        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }

        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }

        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }

        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }

        public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }

        public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }

        /// <summary>
        /// The constructor sets the inherited m_HasBonus to true.
        /// </summary>
        public SpringAppointmentTaskConfig() { m_HasBonus = true; }

        public override bool Initialize()
        {
            // For example, reading VipNum first loads all twelve columns, and reading BonusId3
            // afterwards returns m_BonusId3 without new queries.
            if (m_Initialized) return false;

            Group = base.QueryInt("Group");

            Icon = base.QueryString("Icon");

            TaskId = base.QueryInt("TaskId");

            Cond = base.QueryInt("Cond");

            VipBonus = base.QueryInt("VipBonus");

            VipNum = base.QueryInt("VipNum");

            BonusId1 = base.QueryInt("BonusId1");

            BonusNum1 = base.QueryInt("BonusNum1");

            BonusId2 = base.QueryInt("BonusId2");

            BonusNum2 = base.QueryInt("BonusNum2");

            BonusId3 = base.QueryInt("BonusId3");

            BonusNum3 = base.QueryInt("BonusNum3");

            // On a first load, this method's result is whatever base.Initialize returns.
            return base.Initialize();
}
    }
}
