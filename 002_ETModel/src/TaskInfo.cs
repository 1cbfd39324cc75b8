/*
 * Keeps a level per task type for a role under the data key "task", all in one static fragment
 * descriptor that every instance uses by passing this.
 */
namespace ETModel
{
    public class TaskInfo : IRoleObject
    {
        private static readonly FragmentValue s_TaskValue = new FragmentValue("0v", 10);

        public override string DataKey
        {
            get
            {
                return "task";
            }
        }

        public TaskInfo(DDomain domain, DData db) : base(domain, db, true, true) { }

        public int GetTaskLevel(int taskType) { return s_TaskValue.Get(this, taskType); }
        public void SetTaskLevel(int taskType, int lv) { s_TaskValue.Set(this, taskType, lv); }
    }
}
