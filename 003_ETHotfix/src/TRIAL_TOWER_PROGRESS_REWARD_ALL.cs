/*
 * Claims trial tower progress rewards for every storey in the chosen config's mode group, starting
 * at that config's storey and moving up. On each storey it grants every claimable reward index and
 * sets its wave bit. It stops early at the first storey where nothing could be claimed and some
 * wave bit is still clear.
 */
using System.Collections.Generic;
using ETModel;
namespace ETHotfix
{
	[Message(8504)]
	public class TRIAL_TOWER_PROGRESS_REWARD_ALL : RoleCommand
	{
		public override ushort GetMsgID() => 8504;

		public override async ETTask<DData> ProcessCommand(ETModel.Player player, DData args)
		{
			int id = args.QueryInt("id");
			TrialTowerRewardConfig config = TrialTowerRewardConfigCategory.Instance.Get(id);
			if (null == config)
			{
				return ResponseUtil.CommonError("Data_Error");
			}

			// Loop up!!
			var reconfigs = TrialTowerRewardConfigCategory.Instance.GetGroup(config.IsSingle);
			// Starting at Storey - 1 treats the group as ordered by storey from 1, so storey 3
			// starts at index 2.
			for (int i = config.Storey - 1, n = reconfigs.Count; i < n; i++)
			{
				TrialTowerRewardConfig curConfig = reconfigs[i];

				IList<BonusInfo> arr = curConfig.GetBonusInfos();
				int count = 0;
				// 1.由高往低遍历每一层
				// 2.若存在能领取的奖励直接领取
				for (int j = 0; j < CommonConfig.TrialTowerStageRewardIndex.Length; j++)
				{
					if (player.TrialTowerInfo.CanClaimReward(curConfig.IsSingle, curConfig.Storey, j))
					{
						++count;
						player.GiveBonus(arr[j].ClassId, arr[j].Amount, "试炼塔");
						player.TrialTowerInfo.SetWaveBit(curConfig.IsSingle, curConfig.Storey, j);
					}
				}

				// 3.若当前层可领取数量为0，当前层已通关，结束遍历
				if (count == 0)
				{
					for (int k = 0; k < CommonConfig.TrialTowerStageRewardIndex.Length; k++)
					{
						if (!player.TrialTowerInfo.CheckWaveBit(curConfig.IsSingle, curConfig.Storey, k))
						{
							return ResponseUtil.Success;
						}
					}
				}
			}

			return ResponseUtil.Success;
		}
	}
}
