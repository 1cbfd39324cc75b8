/*
 * Moves the player to the next trial storey. Storey is incremented, node and stand reset to 1, and
 * node 1 of the new storey is created and marked started.
 */
using ETModel;


namespace ETHotfix
{
	[Message(HeroTrialOpcode.CMD_TRIAL_NEXT)]
	public class CMD_TRIAL_NEXT:RoleCommand
    {
        public override ushort GetMsgID() { return HeroTrialOpcode.CMD_TRIAL_NEXT; }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int nodeId = args.QueryInt("nodeId");
            if(!TrialNodeConfigCategory.Instance.IsCanGoto(nodeId, player))
            {
                return ResponseUtil.CommonError(ErrorCode.Trial_Unreachable);
            }

            // InStorey must change before the IIDs below are computed, because they include the
            // storey.
            player.Role.Trial.InStorey++;
            player.Role.Trial.InNode = 1;
            player.Role.Trial.InStand = 1;
            ((DContainer)player.TrialNodeContainer).New(RadixHelper.UID(TrialNodeEns.GetIID(1, player.Role.Trial.InStorey)), new DData());
            player.TrialNodeContainer.GetNodeByIID(TrialNodeEns.GetIID(1, player.Role.Trial.InStorey)).IsStart = true;
            TA.LogTrial(player.Role, TrialTAType.NodeType, "1");
            TA.LogTrial(player.Role, TrialTAType.NodeFlag, "1");
            return ResponseUtil.Success;
        }
    }
}
