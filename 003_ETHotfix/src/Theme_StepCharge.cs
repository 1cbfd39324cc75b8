/*
 * Claims a task through the base rule and, only on success, stores the claimed task id in
 * ProgValue2 as the most recently claimed task.
 */
using ETModel;

namespace ETHotfix {
    /// <summary>
    /// 达成累充额度后玩家按顺序依次领取任务奖励
    /// </summary>
    public class Theme_StepCharge: Theme_ExpiredTask
    {
        public override string DoBonusTask(Role role, int task)
        {
            var err = base.DoBonusTask(role, task);
            if (err == null)
            {
                var theme = role.GetTheme(Index);
                theme.ProgValue2 = task;
            }
            return err;
        }
    }
}
