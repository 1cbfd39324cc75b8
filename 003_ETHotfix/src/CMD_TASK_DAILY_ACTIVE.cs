/*
 * Claims every daily activity reward tier that the role has reached and not yet taken, and gathers
 * their bonuses into one grant at the end.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public class CMD_TASK_DAILY_ACTIVE : RoleCommand
	{
		public override ushort GetMsgID() { return 6072; }

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			if(!player.IsUnlock(2))
				return ResponseUtil.CommonError(EKeyWord.Unlock_Function);

			var bonus = new List<BonusInfo>();
			var configs = ConfigComponentHelper.GetAll(Game.Scene.GetComponent<ConfigComponent>(), typeof(TaskDailyRewardConfig));
			foreach(var icfg in configs)
			{
				var config = icfg as TaskDailyRewardConfig;
				if(player.Role.IsDailyActiveBonus(config.Id))
					continue;

				if(player.Role.Daily.Active < config.Require)
					continue;

				// Each tier is marked as claimed as soon as it qualifies, so a tier is never
				// collected twice. With Active 60 and tiers requiring 30, 60 and 90, the first two
				// are claimed.
				player.Role.SetDailyActiveBonus(config.Id);
				bonus.AddRange(config.GetBonusInfos());
                bonus.AddRange(config.GetAppendBonus(player));

                // The last tier also grants DailyTaskFinalDiamond diamonds directly, outside the
                // gathered list.
                if (config.IsLast)
                {
                    var diamond = player.GetProfitInt("DailyTaskFinalDiamond");
                    if (diamond > 0)
                    {
                        player.Role.GiveBonus(ItemType.Diamond, diamond, "每日活跃", 3);
                        player.Role.AddArtifactMsg("DailyTaskFinalDiamond");
                    }
                }

				TA.LogTaskDaily2(player, config.Id, config.Require);
			}

			// If no tier yields any bonus, the request fails with Data_Error.
			if(bonus.Count == 0)
				return ResponseUtil.CommonError(EKeyWord.Data_Error);

			player.GiveBonus(bonus, "每日活跃");
			return ResponseUtil.Success;
		}
	}
}
