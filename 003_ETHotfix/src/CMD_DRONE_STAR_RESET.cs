/*
 * Resets a drone's star level to 0 and refunds item 1182. The refund equals the summed Cost of
 * star configs 1 through the current star level. It then adds 259200 to the current game time as
 * the next allowed reset.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_DRONE_STAR_RESET : RoleCommand
	{
		public override ushort GetMsgID() => 9105;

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

			if (drone.ResetTime > DateMgr.Game.Now)
			{
				return ResponseUtil.CommonError("Data_Error");
			}

			var curLv = drone.StarLevel;
			var cost = 0;
			// Every level up to StarLevel must have a config; if one is missing, the command stops
			// before anything is given.
			for (var i = 1; i <= curLv; i++)
			{
				var cfg = DroneStarConfigCategory.Instance.GetConfig(id, i);
				if (cfg == null)
				{
					return ResponseUtil.CommonError("Data_Error");
				}

				cost += cfg.Cost;
			}

			// A star level of 0, or costs that sum to zero, fail here without starting the wait.
			if (cost == 0)
			{
				return ResponseUtil.CommonError("Data_Error");
			}
			
			role.GiveBonus(1182, cost, "无人机");
			drone.StarLevel = 0;
			drone.ResetTime = DateMgr.Game.Now + 259200;
			role.CultivateData.RefreshDrone();
			role.AddExtraMessage(MessageMode.User, MessageMask.MASK_CULTIVATE_DRONE);
			
			GiftPackComponent.Instance.TryPushDrone(role);
			
			return ResponseUtil.Success;
		}
	}
}
