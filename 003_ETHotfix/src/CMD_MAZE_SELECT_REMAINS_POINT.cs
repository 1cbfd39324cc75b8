/*
 * Moves the current maze node to one that CheckCanClick allows and that is of type 2 in state 3.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_MAZE_SELECT_REMAINS_POINT : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return ClientOpcode.CMD_MAZE_SELECT_REMAINS_POINT;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            if (player.MazeInfo.CheckTimeOver())
            {
                return ResponseUtil.CommonError("MazeTimeOver");
            }

            var id = args.QueryInt("id");
            if (!player.MazeInfo.CheckCanClick(id))
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            var node = player.MazeNodeContainer.GetNode(id);
            if (node == null || node.NodeState != 3 || node.NodeType != 2)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // This is the node whose remains CMD_MAZE_SELECT_REMAINS then reads.
            player.MazeInfo.InNode = id;
            return ResponseUtil.Success;
        }
    }
}
