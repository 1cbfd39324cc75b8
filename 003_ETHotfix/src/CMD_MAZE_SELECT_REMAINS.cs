/*
 * Lets the player take one remain offered at the current maze node. The node must be of type 2 in
 * state 2 or 3, and index must fall inside the node's list. The node then moves to state 4, and
 * the remain id is added once to Remains and WinCureRemains.
 */
using System;
using ETModel;

namespace ETHotfix
{
    public class CMD_MAZE_SELECT_REMAINS : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return ClientOpcode.CMD_MAZE_SELECT_REMAINS;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            if (player.MazeInfo.CheckTimeOver())
            {
                return ResponseUtil.CommonError("MazeTimeOver");
            }

            var node = player.MazeNodeContainer.GetNode(player.MazeInfo.InNode);
            if (node.NodeType != 2)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            if (node.NodeState != 2 && node.NodeState != 3)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            var index = args.QueryInt("index");
            var remains = player.MazeInfo.GetRemainsList(player.MazeInfo.InNode);
            // For example, with three remains only 0, 1 and 2 pass.
            if (remains == null || index < 0 || index >= remains.Count)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // The node is closed before the config lookup, so an id with no config entry still
            // uses up the choice.
            node.NodeState = 4;
            var remain = MazeRemainsConfigCategory.Instance.Get(remains[index]);

            if (remain != null)
            {
                // Duplicates are ignored. CMD_MAZE_BATTLE later applies only the restore-type
                // entries of WinCureRemains, and only after wins.
                if (!player.MazeInfo.Remains.Contains(remain.Id))
                {
                    player.MazeInfo.Remains.Add(remain.Id);
                    player.MazeInfo.Remains = player.MazeInfo.Remains;
                    if (!player.MazeInfo.WinCureRemains.Contains(remain.Id))
                    {
                        player.MazeInfo.WinCureRemains.Add(remain.Id);
                        player.MazeInfo.WinCureRemains = player.MazeInfo.WinCureRemains;
                    }
                }
            }

            return ResponseUtil.Success;
        }
    }
}
