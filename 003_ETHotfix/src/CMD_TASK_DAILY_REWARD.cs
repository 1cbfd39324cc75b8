/*
 * Settles every daily task whose progress has reached its Value and that is not yet claimed. Each
 * such task marks its type, adds its Active points to the role's daily activity and adds a
 * FinishDailyTask record, and the request returns an empty DData.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_TASK_DAILY_REWARD : RoleCommand
	{
		public override ushort GetMsgID() { return 6071; }

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			var result = new DData();
			var id = args.QueryInt("id");

            if(!player.IsUnlock(2))
                return ResponseUtil.CommonError(EKeyWord.Unlock_Function);

			var configs = TaskDailyConfigCategory.Instance.GetAll();
			foreach(TaskDailyConfig config in configs)
			{
				if(config == null)
					continue;

				if(player.Role.IsDailyTaskBonus(config.Type))
					continue;

				if(player.Role.GetDailyTaskProg(config.Type) < config.Value)
					continue;

				//获取奖励
				player.Role.SetDailyTaskBonus(config.Type);
				player.Role.AddDailyActive(config.Active);
				TA.LogTaskDaily(player, config.Type, config.Active);
                player.AddGlobalAttrRecord(GlobalAttrRequire.FinishDailyTask, 1);
			}

			return result;
		}
	}
}
