/*
 * Handles message 9060. It claims one fishing task reward, then sweeps every task group to claim
 * further rewards that are already earned. Each claim marks the task done, in the daily record
 * when its pool is daily and in FishingInfo otherwise, and then grants its bonus.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_FISHING_TASK : RoleCommand
	{
		public override ushort GetMsgID() { return 9060; }

		public override async ETTask<DData> ProcessCommand(Role role, DData args)
		{
            int id = args.QueryInt("id", 0);
            TaskFishConfig taskConfig = TaskFishConfigCategory.Instance.Get(id) as TaskFishConfig;
            TaskPoolConfig poolConfig = TaskPoolConfigCategory.Instance.Get(taskConfig.Type);

            // The claimed check runs before the progress check, so a claimed task reports
            // Activity_Bonused even when its progress is enough.
            if (TaskFishConfig.CheckTaskBonused(role, taskConfig))
            {
                return ResponseUtil.CommonError(TextID.Activity_Bonused);
            }

            int prog = role.GetTaskProg(taskConfig.Type, taskConfig.TaskArg);
            // Progress is read for the task's type and argument and must reach Cond; for example,
            // Cond 5 with progress 4 returns Task_NotFinish.
            if (taskConfig.Cond > prog)
            {
                return ResponseUtil.CommonError(TextID.Task_NotFinish);
            }
            
            if (poolConfig.IsDaily)
            {
                role.SetDailyRecord((int)PlayerDailyRecord.e_Fishing, taskConfig.Id, true);
            }
            else
            {
                role.FishingInfo.SetTaskBonused(id);
            }

            role.GiveBonus(taskConfig.GetBonusInfos(), "钓鱼任务", 0);
            //过关
            foreach (int kind in TaskFishConfigCategory.Instance.Tasks)
            {
                GroupConfig configs = TaskFishConfigCategory.Instance.GetGroup(kind);
                // Claimed entries are skipped, but the first uncompleted entry ends its group, so
                // later entries in that group are not examined. The task claimed above is already
                // marked by this point and is skipped here.
                foreach(IntGroupConfig config in configs.Configs)
                {
                    TaskFishConfig bonusConfig = config as TaskFishConfig;
                    TaskPoolConfig bonusPool = TaskPoolConfigCategory.Instance.Get(bonusConfig.Type);
                    if (TaskFishConfig.CheckTaskBonused(role, bonusConfig))
                    {
                        continue;
                    }
                    if (!TaskFishConfig.CheckTaskCompleted(role, bonusConfig))
                    {
                        break;
                    }
                    if (bonusPool.IsDaily)
                    {
                        role.SetDailyRecord((int)PlayerDailyRecord.e_Fishing, config.Id, true);
                    }
                    else
                    {
                        role.FishingInfo.SetTaskBonused(config.Id);
                    }
                    role.GiveBonus(config.GetBonusInfos(), "钓鱼任务", 0);
                }
            }
            return ResponseUtil.Success;
        }
    }
}
