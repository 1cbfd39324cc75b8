/*
 * Fishing task rows grouped by their Group column, with two static checks run per role: whether a
 * task's reward was already collected and whether its progress target is met. Both checks use the
 * task's Type, which is also an id in TaskPoolConfigCategory.
 */
using ETModel;

namespace ETHotfix
{
    public class TaskFishConfig : IntGroupConfig
    {
		/// <summary>
		/// A task counts as collected when its pool type is daily and daily record 3 holds this
		/// task Id. Otherwise it counts as collected when the role's fishing info marks the Id. A
		/// daily task missing from record 3 still falls through to the fishing-info check.
		/// </summary>
		public static bool CheckTaskBonused(Role role, TaskFishConfig taskCfg)
		{
			// 判断日常是否领取过
			var taskType = TaskPoolConfigCategory.Instance.Get(taskCfg.Type);
			if (taskType.IsDaily && role.HasDailyRecord(3, taskCfg.Id))
				return true;

			// 成就判断升级过的
			else if (role.FishingInfo.IsTaskBonused(taskCfg.Id))
				return true;

			return false;
		}

		public static bool CheckTaskCompleted(Role role, TaskFishConfig taskCfg)
		{
			// Progress is read per Type and TaskArg. For example, Cond 10 is met at progress 10 or
			// more.
			return role.GetTaskProg(taskCfg.Type, taskCfg.TaskArg) >= taskCfg.Cond;
		}

        #region 自动生成部分 勿修改

        /// <summary>
        /// Overrides the base class's Group so that the group value comes from the Group column.
        /// </summary>
        public override int Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }
        public int Type { get { Initialize(); return m_Type; } protected set { m_Type = value; } }
        public int TaskArg { get { Initialize(); return m_TaskArg; } protected set { m_TaskArg = value; } }
        public int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }

        protected int m_Group;
        protected int m_Type;
        protected int m_TaskArg;
        protected int m_Cond;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;


        public TaskFishConfig()
        {
            m_HasBonus = true;
        }

        public override bool Initialize()
        {
            // Runs once; repeated calls return false.
            if (m_Initialized) return false;

            Group = QueryInt("Group");
            Type = QueryInt("Type");
            TaskArg = QueryInt("TaskArg");
            Cond = QueryInt("Cond");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");


            return base.Initialize();
        }
        #endregion
    }
}
