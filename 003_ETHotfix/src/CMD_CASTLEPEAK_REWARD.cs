/*
 * Grants either a castle peak task reward or a region reward, chosen by the "task" flag. Each
 * branch rejects an id that is already claimed or has no config, then compares the role's best
 * parsed score with the config. Only after that does it mark the reward claimed and give the
 * bonus.
 */
using System;
using ETModel;
namespace ETHotfix
{
	public class CMD_CASTLEPEAK_REWARD : RoleCommand
	{
		public override ushort GetMsgID() { return 8007; }

		public override async ETTask<DData> ProcessCommand(Role role, DData args)
		{
			int id = args.QueryInt("id");
			CastlePeakInfo info = role.CastlePeakInfo;
			if (args.QueryBoolean("task"))
			{
				if (info.CheckTaskReward(id))
				{
					return ResponseUtil.CommonError("Activity_Bonused");
				}
				CastlePeakTaskRewardConfig config = CastlePeakTaskRewardConfigCategory.Instance.Get(id);
				if (config == null)
				{
					return ResponseUtil.CommonError("");
				}

				(int registion, int score) = CastlePeakConfig.ParseScore(config.Region >= 7 ? info.MaxGodScore : info.MaxScore);
				// Region is compared first, and score only within the same region: region 5 score
				// 100 meets region 4 score 900, but region 5 score 80 misses region 5 score 100.
				if (registion < config.Region || (registion == config.Region && score < config.Score))
				{
					return ResponseUtil.CommonError("Activity_NotFinish");
				}

				info.SetTaskReward(id);
				role.GiveBonus(config.GetBonusInfos(), "堡垒之巅");

				return ResponseUtil.Success;
			}
			else
			{
				if (info.CheckRegionReward(id))
				{
					return ResponseUtil.CommonError("Activity_Bonused");
				}
				CastlePeakRegionRewardConfig config = CastlePeakRegionRewardConfigCategory.Instance.Get(id);
				if (config == null)
				{
					return ResponseUtil.CommonError("");
				}

				(int registion, int score) = CastlePeakConfig.ParseScore(Math.Max(info.MaxScore, info.MaxGodScore));
				if (registion < config.Id)
				{
					return ResponseUtil.CommonError("Activity_NotFinish");
				}
				info.SetRegionReward(id);
				role.GiveBonus(config.GetBonusInfos(), "堡垒之巅");

				return ResponseUtil.Success;
			}
		}
	}
}
