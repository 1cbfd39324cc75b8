/*
 * Lets the player pick one remains after a battle that grants them. The battle node the player
 * stands on is marked as having given its remains, and the chosen one is added.
 */
using System.Collections.Generic;
using ETModel;


namespace ETHotfix
{
	[Message(HeroTrialOpcode.CMD_TRIAL_SELECT_REMAINS)]
	public class CMD_TRIAL_SELECT_REMAINS:RoleCommand
    {
        public override ushort GetMsgID() { return HeroTrialOpcode.CMD_TRIAL_SELECT_REMAINS; }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            // index is a 0-based position in the list returned by GetRemainsList.
            int choose = args.QueryInt("index");
            if (!player.Trial.CheckNeedGiveRemains(player))
            {
                return ResponseUtil.CommonError(ErrorCode.Trial_No_Rewains);
            }
            List<int> module = player.Trial.GetRemainsList(player);
            // The node comes from InStand, the battle node the player stands on after a win.
            long iid = TrialNodeEns.GetIID(player.Trial.InStand, player.Trial.InStorey);
            (player.TrialNodeContainer.GetNodeByIID(iid) as TrialBattleNodeEns).IsGetRemains = true;
            player.Role.Trial.GetRemains(module[choose]); 
            return ResponseUtil.Success;
        }
    }
}
