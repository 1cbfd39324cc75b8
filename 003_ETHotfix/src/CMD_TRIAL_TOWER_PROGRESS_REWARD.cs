/*
 * Claims the progress rewards of one trial tower config, chosen by id. It grants each bonus entry
 * only when TrialTowerInfo allows that index to be claimed for the config's mode and storey, and
 * then sets that index's wave bit. An unknown id returns Data_Error.
 */
using System.Collections.Generic;
using ETModel;
namespace ETHotfix
{
	[Message(8502)]
	public class CMD_TRIAL_TOWER_PROGRESS_REWARD : RoleCommand
	{
		public override ushort GetMsgID() => 8502;

		public override async ETTask<DData> ProcessCommand(ETModel.Player player, DData args)
		{
			int id = args.QueryInt("id");
			TrialTowerRewardConfig config = TrialTowerRewardConfigCategory.Instance.Get(id);
			if (null == config)
			{
				return ResponseUtil.CommonError("Data_Error");
			}

			IList<BonusInfo> arr = config.GetBonusInfos();
			for (int i = 0; i < arr.Count; i++)
			{
				if (player.TrialTowerInfo.CanClaimReward(config.IsSingle, config.Storey, i))
				{
					player.GiveBonus(arr[i].ClassId, arr[i].Amount, "试炼塔");
					player.TrialTowerInfo.SetWaveBit(config.IsSingle, config.Storey, i);
				}
			}

			return ResponseUtil.Success;
		}
	}
}
