/*
 * Unlocks a drone for a role if the id is within config bounds and the role's drone total score
 * reaches the config's NeedScore, then refreshes cultivation data, queues a drone update message
 * and tries a gift-pack push.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_DRONE_ENABLE : RoleCommand
	{
		public override ushort GetMsgID() => 9106;

		public override async ETTask<DData> ProcessCommand(Role role, DData args)
		{
			var id = args.QueryInt("id");
			// Ids outside 1..MaxId are rejected before the config lookup.
			if (id <= 0 || id > DroneConfigCategory.Instance.MaxId)
			{
				return ResponseUtil.CommonError("Data_Error");
			}

			var totalScore = DroneHelper.Instance.GetDroneTotalScore(role);
			var config = DroneConfigCategory.Instance.Get(id);
			if (config == null)
			{
				return ResponseUtil.CommonError("Data_Error");
			}

			// For example, a total score of 80 against a NeedScore of 100 fails.
			if (totalScore < config.NeedScore)
			{
				return ResponseUtil.CommonError("Data_Error");
			}

			// The true argument lets GetDrone create the drone; level is set to 1 only when it
			// is not yet unlocked.
			var drone = role.DroneContainer.GetDrone(id, true);
			if (drone.Level < 1)
			{
				drone.Level = 1;
			}
			
			// Runs after the level change so the refreshed data includes the new drone.
			role.CultivateData.RefreshDrone();
			role.AddExtraMessage(MessageMode.User, MessageMask.MASK_CULTIVATE_DRONE);
			
			GiftPackComponent.Instance.TryPushDrone(role);

			return ResponseUtil.Success;
		}
	}
}
