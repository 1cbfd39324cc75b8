/*
 * Moves the player up one maze storey once the current storey's bonus flag is set, stops at storey
 * 3, and rebuilds the nodes for the new storey.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_MAZE_NEXT : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return ClientOpcode.CMD_MAZE_NEXT;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            if (player.MazeInfo.CheckTimeOver())
            {
                return ResponseUtil.CommonError( "MazeTimeOver");
            }
            // CMD_MAZE_STOREY_REWARD sets this flag, so a storey's reward must be claimed before
            // moving on.
            if (!player.MazeInfo.GetBonusFlags( player.MazeInfo.InStorey))
            {
                return ResponseUtil.CommonError( "Data_Error");
            }
            if (player.MazeInfo.InStorey == 3)
            {
                return ResponseUtil.CommonError( "Data_Error");
            }
            player.MazeInfo.InStorey++;
            player.MazeInfo.RefreshNodes();
            return ResponseUtil.Success;
        }
    }
}
