/*
 * Claims the current main-task step of the given type. The role's task level for that type indexes
 * the type's config list, and the step's progress must reach CondValue. The level then advances,
 * and the step's gold, diamonds and extra items are granted.
 */
using System.Threading.Tasks;
using ETModel;

namespace ETHotfix
{
	public class CMD_TASK_MAIN_REWARD : RoleCommand
	{
		public override ushort GetMsgID() { return 6073; }

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			var type = args.QueryInt("type");

			if(!player.IsUnlock(2))
				return ResponseUtil.CommonError(EKeyWord.Unlock_Function);

			var configs = TaskMainConfigCategory.Instance.GetMainTaskConfigs(type);
			var level = player.Role.Task.GetTaskLevel(type);
			// level is the index of the next unclaimed step, so a level at or past the list size
			// means every step is done.
			if(level >= configs.Count)
				return ResponseUtil.CommonError(EKeyWord.Data_Error);

			var config = configs[level];

			if(config == null)
				return ResponseUtil.CommonError(EKeyWord.Data_Error);

			var prog = player.Role.GetTaskProg(type, config.Value2);
			if(prog < config.CondValue)
				return ResponseUtil.CommonError(EKeyWord.Task_NotFinish);


			player.Role.Task.SetTaskLevel(type, level + 1);

			if(config.Gold > 0)
				player.GiveBonus(ItemType.Gold, config.Gold, "主线任务");

			if(config.Diamond > 0)
				player.GiveBonus(ItemType.Diamond, config.Diamond, "主线任务");

			// Other holds type,count pairs, and an odd trailing entry is skipped, so 5 entries
			// give two grants.
			var length2 = config.Other.Length;
			for(var i = 0; i < length2; i += 2)
			{
				if(i == length2 - 1)
					break;

				var itemType = config.Other[i];
				var itemNum = config.Other[i + 1];

				player.GiveBonus(itemType, itemNum, "主线任务");
			}

            // Steps with MainType 11 do not add a FinishMainTask record.
            if(config.MainType != 11)
            {
                player.AddRecord((int)RecordType.FinishMainTask);
            }
            
			TA.LogTaskMain(player, config);
			return ResponseUtil.Success;
		}
	}
}
