/*
 * Holds one role record under "diamonad": scalar ints and a boolean for level, next level, node,
 * state, completion, refresh day and diamond amount, plus two per-task int tables indexed by
 * taskId. Task values live in the FragmentValue on "0a" and task reward values in the one on "0b",
 * so the two tables never share slots. Every scalar reads 0 or false until written.
 */
namespace ETModel
{
    public class DiamondAdventure : IRoleObject
    {
        public override string DataKey { get { return "diamonad"; } }

        public DiamondAdventure(DDomain domain, DData db) : base(domain, db, true, true)
        {
        }

        public int Level
        {
            get { return GetInt("lv", 0); }
            set { SetInt("lv", value); }
        }
        public int NextLevel
        {
            get { return GetInt("nlv", 0); }
            set { SetInt("nlv", value); }
        }
        public int InNode
        {
            get { return GetInt("node", 0); }
            set { SetInt("node", value); }
        }
        public int State
        {
            get { return GetInt("state", 0); }
            set { SetInt("state", value); }
        }
        public bool IsOver
        {
            get { return GetBoolean("iso", false); }
            set { SetBoolean("iso", value); }
        }
        public int RefreshDay
        {
            get { return GetInt("day", 0); }
            set { SetInt("day", value); }
        }
        public int GetDiamond
        {
            get { return GetInt("gd", 0); }
            set { SetInt("gd", value); }
        }



        #region 任务值

        private static readonly FragmentValue s_TaskSave = new FragmentValue("0a", 8);

        public int GetTaskValue(int taskId)
        {
            return s_TaskSave.Get(this, taskId);
        }

        /// <summary>
        /// Adds to the stored value for taskId, one by default. SetTaskValue overwrites the value
        /// instead.
        /// </summary>
        public void AddTaskValue(int taskId, int value = 1)
        {
            s_TaskSave.Add(this, taskId, value);
        }

        public void SetTaskValue(int taskId, int value)
        {
            s_TaskSave.Set(this, taskId, value);
        }

        #endregion

        #region 奖励

        private static readonly FragmentValue s_TaskReward = new FragmentValue("0b", 8);

        public int GetTaskRewardValue(int taskId)
        {
            return s_TaskReward.Get(this, taskId);
        }

        /// <summary>
        /// Rewards have only set and get, with no add, so callers write the final value themselves.
        /// </summary>
        public void SetTaskRewardValue(int taskId, int value)
        {
            s_TaskReward.Set(this, taskId, value);
        }

        #endregion
    }
}
