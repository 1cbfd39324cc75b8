/*
 * Handles entering and leaving a trial shop node. Entering only validates that the node is
 * reachable and not already used. Leaving marks the node started, moves the stand to it, and
 * copies every unbought item into ResidueShops, where the buy command can still buy it with
 * isFromNode false.
 */
using System;
using System.Collections.Generic;
using ETModel;


namespace ETHotfix
{
	[Message(HeroTrialOpcode.CMD_TRIAL_SHOP_ENTER_EXIT)]
	public class CMD_TRIAL_SHOP_ENTER_EXIT:RoleCommand
    {
        public override ushort GetMsgID() { return HeroTrialOpcode.CMD_TRIAL_SHOP_ENTER_EXIT; }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int nodeId = args.QueryInt("nodeId");
            bool isExit = args.QueryBoolean("isExit");
            if(!isExit)
            {
                if (!TrialNodeConfigCategory.Instance.IsCanGoto(nodeId, player))
                {
                    return ResponseUtil.CommonError(ErrorCode.Trial_Unreachable);
                }
                // Entering does not mark the node; only the exit path sets IsStart.
                if (player.Trial.CheckFirstExecution(player, nodeId, (int)TrialNodeType.Shop).IsStart)
                {
                    return ResponseUtil.CommonError(ErrorCode.Trial_In_Shop);
                }
            }
            else
            {
                TrialNodeEns node = player.Trial.CheckFirstExecution(player, nodeId, (int)TrialNodeType.Shop) as TrialNodeEns;
                node.IsStart = true;
                player.Trial.InStand = nodeId;

                // Shop items are looked up by InNode, not by the requested nodeId.
                List<int> shopDatas = player.Trial.GetShopData(player.Trial.InNode);
                if(node != null && node.Type == (int)TrialNodeType.Shop)
                {
                    for (int i = 0; i < shopDatas.Count; i++)
                    {
                        // Shop flags are 1-based, so list position i maps to flag i + 1. Unflagged
                        // slots are added to ResidueShops.
                        if (!(node as TrialShopNodeEns).CheckShopFlag(i + 1))
                        {
                            player.Trial.ResidueShops.Add(shopDatas[i]);
                        }
                    }
                    player.Trial.ResidueShops = player.Trial.ResidueShops;
                }
                TA.LogTrial(player.Role, TrialTAType.NodeFlag, "1");
            }
            return ResponseUtil.Success;
        }
    }
}
