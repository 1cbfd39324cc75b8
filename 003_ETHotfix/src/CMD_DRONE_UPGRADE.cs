/*
 * Raises a drone's level by one, paying the next level's LevelCost in item 1181 and its LevelGold
 * in gold. It requires every slot to be set and no break to be due. Afterwards it clears the
 * slots, so the new level starts with all four empty.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_DRONE_UPGRADE : RoleCommand
	{
		public override ushort GetMsgID() => 9102;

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
			if (config == null)
			{
				return ResponseUtil.CommonError("Data_Error");
			}
			
			if (!DroneHelper.Instance.CheckSlotAllSet(role, id))
			{
				return ResponseUtil.CommonError("Data_Error");
			}
			
			// This is the opposite of the break command's test: upgrades are refused while
			// CheckNeedBreak is true.
			if (DroneHelper.Instance.CheckNeedBreak(role, id))
			{
				return ResponseUtil.CommonError("Data_Error");
			}
			
			// Both costs are checked before either is taken.
			if (!role.CheckCost(1181, config.LevelCost))
			{
				return ResponseUtil.CommonError("NotEnough_Item");
			}
			
			if (!role.CheckGold(config.LevelGold))
			{
				return ResponseUtil.CommonError("NotEnough_Gold");
			}
			
			role.Cost(1181, config.LevelCost, "无人机");
			role.Cost(1001, config.LevelGold, "无人机");
			drone.Level = nextLv;
			// Only slots that are currently set are cleared, which leaves all four empty for the
			// new level.
			for (var i = 1; i <= 4; i++)
			{
				if (drone.CheckDroneSlot(i))
				{
					drone.SetDroneSlot(i, false);
				}
			}
			
			role.SetTaskMaxRecord(1139, drone.Level);
			role.CultivateData.RefreshDrone();
			role.AddExtraMessage(MessageMode.User, MessageMask.MASK_CULTIVATE_DRONE);
			
			GiftPackComponent.Instance.TryPushDrone(role);
			
			return ResponseUtil.Success;
		}
	}
}
