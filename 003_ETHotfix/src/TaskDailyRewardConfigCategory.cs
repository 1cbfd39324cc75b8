/*
 * Holds the daily task reward rows, and CheckConditonAndValue asks whether any of them accepts a
 * given condition and value pair. Instance is assigned in EndInit.
 */
using ETModel;
using System;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class TaskDailyRewardConfigCategory : ACategory<TaskDailyRewardConfig>
    {
        public static TaskDailyRewardConfigCategory Instance;
        public bool CheckConditonAndValue(int condition, int value)
        {
            // Stops at the first row whose own check passes; with no rows the answer is false.
            foreach (var reward in Values)
            {
                if (reward.CheckConditonAndValue(condition, value))
                {
                    return true;
                }
            }
            return false;
        }
        public override Type ConfigType
        {
            get { return typeof(TaskDailyRewardConfig); }
        }
        public override string ConfigFile
        {
            get { return "TaskDailyRewardConfig"; }
        }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
