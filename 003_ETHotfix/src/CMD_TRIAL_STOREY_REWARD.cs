/*
 * Grants the reward for the storey just reached, once per storey. The 0-based flag index is
 * InStorey - 1. It also updates records and task progress, and opens the next node as a card node.
 */
using System.Collections.Generic;
using ETModel;


namespace ETHotfix
{
	[Message(HeroTrialOpcode.CMD_TRIAL_STOREY_REWARD)]
	public class CMD_TRIAL_STOREY_REWARD:RoleCommand
    {
        public override ushort GetMsgID() { return HeroTrialOpcode.CMD_TRIAL_STOREY_REWARD; }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            // InStorey 1 uses flag 0, so each storey's reward can be claimed only once.
            if(player.Trial.GetBonusFlags(player.Trial.InStorey - 1))
            {
                return ResponseUtil.CommonError(ErrorCode.Reward_Received);
            }
            List<BonusInfo> rewards = player.Trial.GetStoreyReward();
            for (int i = 0; i < rewards.Count; i++)
            {
                player.Role.GiveBonus(rewards[i], LogFrom.Trial);
            }
            player.Trial.SetBonusFlags(player.Trial.InStorey - 1);
            // Only storey 3 counts the global pass-trial record.
            if (player.Trial.InStorey == 3)
            {
                player.AddGlobalAttrRecord(GlobalAttrRequire.PassTrial, 1);
            }
            player.Role.AddRecord(RecordID.TrialStorey, player.Trial.InStorey);
            player.Role.RefreshTaskProg(DailyTaskType.Trial);
            // The node after InNode is fetched or created as a GetCard node and started, so it is
            // open at once.
            player.Trial.CheckFirstExecution(player, player.Trial.InNode + 1, (int)TrialNodeType.GetCard).IsStart = true;
            TA.LogTrial(player.Role, TrialTAType.NodeFlag, "1");
            return ResponseUtil.Success;
        }
    }
}
