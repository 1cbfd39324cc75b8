/*
 * Registers a new maze battle at the current node and returns its seed. After the same node checks
 * as the other maze battle commands, it stores the battle with the maze team. The saved team
 * state, and any enemy state left by a loss, are attached as fills.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_MAZE_BATTLE_START : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return ClientOpcode.CMD_MAZE_BATTLE_START;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            if (player.MazeInfo.CheckTimeOver())
            {
                return ResponseUtil.CommonError("MazeTimeOver");
            }

            var node = player.MazeNodeContainer.GetNode(player.MazeInfo.InNode);
            if (node == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            if (node.NodeState != 1)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            if (node.NodeType != 2 && node.NodeType != 7)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            var playerData = new DData();

            // CMD_MAZE_BATTLE_JUMP later compares its seed against this one.
            var seed = IdGenerater.GenerateId();
            playerData.Set("seed", seed);
            var type = BattleType.Maze;
            player.AddBattle(type, seed, TeamType.MAZE, true);

            var fills = new DData();
            var pdata = player.MazeInfo.BuildPlayerData();
            // The fills are attached even when they hold neither cache.
            if (pdata != null)
            {
                fills.SetData("teamcache", pdata);
            }

            if (player.MazeInfo.EnemyData != null)
            {
                fills.SetData("eteamcache",  player.MazeInfo.EnemyData);
            }

            player.AddBattleFills(type, fills);

            return playerData;
        }
    }
}
