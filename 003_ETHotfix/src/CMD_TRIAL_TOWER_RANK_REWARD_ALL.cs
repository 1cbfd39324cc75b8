/*
 * Pays the server-wide trial tower rank reward for one storey and mode. It pays only after game
 * state has recorded that storey through CMD_TRIAL_TOWER_BALANCE_GAME, and only once per player,
 * tracked by a server bit.
 */
using System.Collections.Generic;
using ETModel;
namespace ETHotfix
{
	[Message(8505)]
	public class CMD_TRIAL_TOWER_RANK_REWARD_ALL : RoleCommand
	{
		public override ushort GetMsgID() => 8505;

		public override async ETTask<DData> ProcessCommand(ETModel.Player player, DData args)
		{
			//处理前十全服奖励
			int storey = args.QueryInt("storey");
			bool isSingle = args.QueryBoolean("s");

			var config = TrialTowerRankRewardConfigCategory.Instance.GetConfig(isSingle, storey);
			if (null == config) return ResponseUtil.CommonError("Data_Error");

			//只有前十已领取前十才有
			if (GameWorld.I.Game.CheckTrialRankMaxStorey(storey, isSingle))
			{
				//未领取奖励
				if (!player.TrialTowerInfo.CheckWaveServerBit(isSingle, storey))
				{
					// The bit is set before the key-0 bonus list is granted.
					player.TrialTowerInfo.SetWaveServerBit(isSingle, storey, true);
					IList<BonusInfo> arr = config.GetRankBonusInfoByKey(true, 0);
					player.GiveBonus(arr, "试炼塔全服");
				}
			}

			return ResponseUtil.Success;
		}
	}
}
