/*
 * Breaks through a drone's level cap. It needs both the current and the next level configs, and it
 * needs DroneHelper's CheckNeedBreak to report true. Both costs are read from the current level's
 * config.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_DRONE_BREAK : RoleCommand
	{
		public override ushort GetMsgID() => 9103;

		public override async ETTask<DData> ProcessCommand(Role role, DData args)
		{
			var id = args.QueryInt("id");
			if (id <= 0 || id > DroneConfigCategory.Instance.MaxId)
			{
				return ResponseUtil.CommonError("Data_Error");
			}

			var drone = role.DroneContainer.GetDrone(id);
			if (drone == null)
			{
				return ResponseUtil.CommonError("Data_Error");
			}

			var nextLv = drone.Level + 1;
			var config = DroneLevelConfigCategory.Instance.GetConfig(id, nextLv);
			var curCfg = DroneLevelConfigCategory.Instance.GetConfig(id, drone.Level);
			if (config == null)
			{
				return ResponseUtil.CommonError("Data_Error");
			}
			
			if (curCfg == null)
			{
				return ResponseUtil.CommonError("Data_Error");
			}
			
			if (!DroneHelper.Instance.CheckNeedBreak(role, id))
			{
				return ResponseUtil.CommonError("Data_Error");
			}
			
			// Item 1181 and gold are both checked before either is spent, so a gold shortfall
			// takes nothing.
			if (!role.CheckCost(1181, curCfg.BreakCost))
			{
				return ResponseUtil.CommonError("NotEnough_Item");
			}
			
			if (!role.CheckGold(curCfg.BreakGold))
			{
				return ResponseUtil.CommonError("NotEnough_Gold");
			}
			
			role.Cost(1181, curCfg.BreakCost, "无人机");
			role.Cost(1001, curCfg.BreakGold, "无人机");
			// Level is left unchanged; only BreakLevel is set, from the current config's Index.
			drone.BreakLevel = curCfg.Index;
			// Refreshes the cultivation data, queues the drone update message and tries a gift
			// push, in the same order as the other drone commands.
			role.CultivateData.RefreshDrone();
			role.AddExtraMessage(MessageMode.User, MessageMask.MASK_CULTIVATE_DRONE);

			GiftPackComponent.Instance.TryPushDrone(role);

			return ResponseUtil.Success;
		}
	}
}
