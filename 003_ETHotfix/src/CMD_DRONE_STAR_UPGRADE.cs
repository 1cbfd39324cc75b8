/*
 * Raises a drone's star level by one. The next star config must exist, the role's total drone
 * score must meet its NeedScore, and the role must hold its Cost in item 1182.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_DRONE_STAR_UPGRADE : RoleCommand
	{
		public override ushort GetMsgID() => 9104;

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

			var nextLv = drone.StarLevel + 1;
			var config = DroneStarConfigCategory.Instance.GetConfig(id, nextLv);
			if (config == null)
			{
				return ResponseUtil.CommonError("Data_Error");
			}

			var totalScore = DroneHelper.Instance.GetDroneTotalScore(role);
			if (totalScore < config.NeedScore)
			{
				return ResponseUtil.CommonError("Data_Error");
			}
			
			if (!role.CheckCost(1182, config.Cost))
			{
				return ResponseUtil.CommonError("NotEnough_Item");
			}
			
			role.Cost(1182, config.Cost, "无人机");
			drone.StarLevel = nextLv;
			// Passes the new star level to task record 1140 through SetTaskMaxRecord.
			role.SetTaskMaxRecord(1140, drone.StarLevel);
			// Refreshes the cultivation data, queues the drone update and tries a gift push, as
			// the other drone commands do.
			role.CultivateData.RefreshDrone();
			role.AddExtraMessage(MessageMode.User, MessageMask.MASK_CULTIVATE_DRONE);
			
			GiftPackComponent.Instance.TryPushDrone(role);

			return ResponseUtil.Success;
		}
	}
}
