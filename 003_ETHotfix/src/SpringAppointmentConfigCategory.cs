/*
 * Declares a ThemeConfigCategory for Theme/SpringAppointmentConfig and its ThemeConfig row type.
 * Loops, No, Name and Cond override base properties, so theme-wide code can read them. AddProg,
 * Diamond and the single BonusId1/BonusNum1 pair belong only to this row type. Initialize loads
 * all eight columns together on the first getter call.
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
    public class SpringAppointmentConfigCategory: ThemeConfigCategory
    {
	    public static SpringAppointmentConfigCategory Instance;

	    public override Type ConfigType => typeof (SpringAppointmentConfig);

        public override string ConfigFile => @"Theme/SpringAppointmentConfig";

        public override void EndInit()
	    {
	        base.EndInit();
	        // This static access point is set only after base.EndInit has returned.
	        Instance = this;
	    }
    }

    public class SpringAppointmentConfig : ThemeConfig // 青梅赛预约
    {
        protected int m_Loops;

        protected int m_No;

        protected string m_Name;

        protected int[] m_AddProg;

        protected int m_Cond;

        protected int m_Diamond;

        protected int m_BonusId1;

        protected int m_BonusNum1;

        public override int Loops { get { Initialize(); return m_Loops; } protected set { m_Loops = value; } }

        public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }

        public override string Name { get { Initialize(); return m_Name; } protected set { m_Name = value; } }

        /// <summary>
        /// Returns the stored array reference, so changing its elements changes the row for later
        /// readers.
        /// </summary>
        public int[] AddProg { get { Initialize(); return m_AddProg; } protected set { m_AddProg = value; } }

        public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }

        public int Diamond { get { Initialize(); return m_Diamond; } protected set { m_Diamond = value; } }

        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }

        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }

        public SpringAppointmentConfig() { m_HasBonus = true; }

        public override bool Initialize()
        {
            if (m_Initialized) return false;

            Loops = base.QueryInt("Loops");

            No = base.QueryInt("No");

            Name = base.QueryString("Name");

            // AddProg is the only array column, read with QueryIntArrayS, and Name is the only
            // string column.
            AddProg = base.QueryIntArrayS("AddProg");

            Cond = base.QueryInt("Cond");

            Diamond = base.QueryInt("Diamond");

            BonusId1 = base.QueryInt("BonusId1");

            BonusNum1 = base.QueryInt("BonusNum1");

            return base.Initialize();
}
    }
}
