/*
 * Fills as many empty slots of a drone as the role's item 1180 can pay for, at the next level's
 * SlotCost each. It returns the filled slot numbers under "p1".
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public class CMD_DRONE_SET_SLOT_QUICK : RoleCommand
	{
		public override ushort GetMsgID() => 9101;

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
			var count = 0;
			// Counts the empty slots among 1 to 4.
			for (var i = 1; i <= 4; i++)
			{
				if (drone.CheckDroneSlot(i)) continue;
				count++;
			}

			// Example: three empty slots, 25 items and a SlotCost of 10 give Min(3, 2) = 2, so 20
			// items are spent.
			count = System.Math.Min(count, role.GetItemNum(1180) / config.SlotCost);
			if (count == 0)
			{
				return ResponseUtil.CommonError("NotEnough_Item");
			}
			
			role.Cost(1180, config.SlotCost * count, "无人机");
			var list = new List<int>();
			// Slots are filled lowest number first until count runs out.
			for (var i = 1; i <= 4; i++)
			{
				if (count <= 0) break;
				if (!drone.CheckDroneSlot(i))
				{
					drone.SetDroneSlot(i, true);
					count--;
					list.Add(i);
				}
			}
			role.CultivateData.RefreshDrone();
			role.AddExtraMessage(MessageMode.User, MessageMask.MASK_CULTIVATE_DRONE);
			
			GiftPackComponent.Instance.TryPushDrone(role);

			return new DData("p1", list);
		}
	}
}
