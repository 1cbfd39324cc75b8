/*
 * Fills one of a drone's four slots, numbered 1 to 4. It pays the SlotCost of the next level's
 * config in item 1180, then refreshes and pushes the drone data.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_DRONE_SET_SLOT : RoleCommand
	{
		public override ushort GetMsgID() => 9100;

		public override async ETTask<DData> ProcessCommand(Role role, DData args)
		{
			var id = args.QueryInt("id");
			var slot = args.QueryInt("slot");
			if (id <= 0 || id > DroneConfigCategory.Instance.MaxId)
			{
				return ResponseUtil.CommonError("Data_Error");
			}

			if (slot < 1 || slot > 4)
			{
				return ResponseUtil.CommonError("Data_Error");
			}

			var drone = role.DroneContainer.GetDrone(id);
			if (drone == null)
			{
				return ResponseUtil.CommonError("Data_Error");
			}

			var nextLv = drone.Level + 1;
			// A slot that is already set is rejected; the quick-fill command also treats a true
			// CheckDroneSlot result as filled.
			if (drone.CheckDroneSlot(slot))
			{
				return ResponseUtil.CommonError("Data_Error");
			}
			
			// Slot costs come from the next level's config, so a drone with no configured next
			// level cannot fill slots.
			var config = DroneLevelConfigCategory.Instance.GetConfig(id, nextLv);
			if (config == null)
			{
				return ResponseUtil.CommonError("Data_Error");
			}
			
			if (!role.CheckCost(1180, config.SlotCost))
			{
				return ResponseUtil.CommonError("NotEnough_Item");
			}
			role.Cost(1180, config.SlotCost, "无人机");
			drone.SetDroneSlot(slot, true);
			role.CultivateData.RefreshDrone();
			role.AddExtraMessage(MessageMode.User, MessageMask.MASK_CULTIVATE_DRONE);
			
			GiftPackComponent.Instance.TryPushDrone(role);
			
			return ResponseUtil.Success;
		}
	}
}
