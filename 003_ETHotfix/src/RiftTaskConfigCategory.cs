/*
 * Declares a ThemeTaskConfigCategory for Theme/RiftTaskConfig and its ThemeTaskConfig row type.
 * No, TaskId, Cond, TaskArg and Reset override base properties, so generic theme-task code gets
 * this table's values. The two BonusId/BonusNum pairs exist only on this type. Initialize reads
 * all nine columns in one pass, triggered by whichever getter is read first.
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
    public class RiftTaskConfigCategory: ThemeTaskConfigCategory
    {
	    public static RiftTaskConfigCategory Instance;

	    public override Type ConfigType => typeof (RiftTaskConfig);

        public override string ConfigFile => @"Theme/RiftTaskConfig";

        public override void EndInit()
	    {
	        base.EndInit();
	        // This static handle is set only after base.EndInit, so it is null until that step
	        // completes.
	        Instance = this;
	    }
    }

    public class RiftTaskConfig : ThemeTaskConfig // 裂隙任务
    {
        protected int m_No;

        protected int m_TaskId;

        protected int m_Cond;

        protected int m_TaskArg;

        protected int m_Reset;

        protected int m_BonusId1;

        protected int m_BonusNum1;

        protected int m_BonusId2;

        protected int m_BonusNum2;

        /// <summary>
        /// The overrides let callers typed as ThemeTaskConfig read No and the other shared columns
        /// through this row's lazy load.
        /// </summary>
        public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }

        public override int TaskId { get { Initialize(); return m_TaskId; } protected set { m_TaskId = value; } }

        public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }

        public override int TaskArg { get { Initialize(); return m_TaskArg; } protected set { m_TaskArg = value; } }

        public override int Reset { get { Initialize(); return m_Reset; } protected set { m_Reset = value; } }

        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }

        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }

        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }

        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }

        /// <summary>
        /// The constructor sets the inherited m_HasBonus to true.
        /// </summary>
        public RiftTaskConfig() { m_HasBonus = true; }

        public override bool Initialize()
        {
            // Guard against reloading: for example, reading TaskId loads all nine columns, after
            // which reading BonusNum2 returns the stored value with no further queries.
            if (m_Initialized) return false;

            No = base.QueryInt("No");

            TaskId = base.QueryInt("TaskId");

            Cond = base.QueryInt("Cond");

            TaskArg = base.QueryInt("TaskArg");

            Reset = base.QueryInt("Reset");

            BonusId1 = base.QueryInt("BonusId1");

            BonusNum1 = base.QueryInt("BonusNum1");

            BonusId2 = base.QueryInt("BonusId2");

            BonusNum2 = base.QueryInt("BonusNum2");

            return base.Initialize();
}
    }
}
