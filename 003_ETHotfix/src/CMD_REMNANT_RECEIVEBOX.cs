/*
 * Grants every unclaimed score reward whose threshold the remnant score has reached, walking the
 * configs in order and stopping at the first one that is out of reach. Claiming the final reward
 * starts a new cycle.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_REMNANT_RECEIVEBOX : RoleCommand
	{
		public override ushort GetMsgID() { return 6182; }
		public override async ETTask<DData> ProcessCommand(ETModel.Player player, DData args)
		{
			var isClear = false;
			foreach (var pair in RemnantScoreRewardConfigCategory.Instance.Values)
			{
				if (player.DrawInfo.RemnantScore < pair.Score)
				{
					break;
				}

				if (player.DrawInfo.CheckRemnantBoxFlag(pair.Id))
				{
					continue;
				}
				var bonusInfos = pair.GetBonusInfos();
				player.GiveBonus(bonusInfos,"遗迹抽奖");
				player.DrawInfo.SetRemnantBoxFlag(pair.Id);
				if (pair.Id == RemnantScoreRewardConfigCategory.Instance.MaxId)
				{
					isClear = true;
				}
			}

			if (isClear)
			{
				var max = RemnantScoreRewardConfigCategory.Instance.GetMax();
				// The top threshold is subtracted rather than the score being zeroed, so a score
				// of 130 against a top of 100 carries 30 into the next cycle.
				player.DrawInfo.RemnantScore -= max.Score;
				player.DrawInfo.ClearRemnantBoxFlag();
			}

			return await ResponseUtil.SuccessTask();
		}
	}
}
