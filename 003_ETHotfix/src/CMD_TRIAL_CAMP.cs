/*
 * Applies a trial campfire node. It heals every living hero by 50 HpP, capped at 100. The node can
 * be used only once per visit, and the player's stand moves to it.
 */
using System.Collections.Generic;
using ETModel;


namespace ETHotfix
{
	[Message(HeroTrialOpcode.CMD_TRIAL_CAMP)]
	public class CMD_TRIAL_CAMP:RoleCommand
    {
        public override ushort GetMsgID() { return HeroTrialOpcode.CMD_TRIAL_CAMP; } 

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int nodeId = args.QueryInt("nodeId");

            if (!TrialNodeConfigCategory.Instance.IsCanGoto(nodeId, player))
            {
                return ResponseUtil.CommonError(ErrorCode.Trial_Unreachable);
            }

            TrialNodeEns campNode = player.Trial.CheckFirstExecution(player, nodeId, (int)TrialNodeType.CampFire) as TrialNodeEns;
            if (campNode.IsStart)
            {
                return ResponseUtil.CommonError(ErrorCode.Trial_Camp_Over);
            }

            DData data = player.Trial.PlayerData;
            // Heroes at 0 HpP stay down; the rest heal. For example, 30 becomes 80, and 70 becomes
            // 120, clipped to 100.
            foreach (KeyValuePair<string, object> kv in data)
            {
                int hp = (kv.Value as DData).QueryInt("HpP");
                if(hp > 0)
                {
                    hp += 50;
                }
                if (hp > 100)
                {
                    hp = 100;
                }
                (kv.Value as DData).SetInt("HpP", hp);
            }
            player.Trial.PlayerData = data;
            // Marking the node started makes a repeat request fail with Trial_Camp_Over.
            campNode.IsStart = true;
            player.Trial.InStand = nodeId;
            TA.LogTrial(player.Role, TrialTAType.NodeFlag, "1");
            return ResponseUtil.Success;
        }
    }
}
