/*
 * Starts a jump battle at the current maze node. It makes the same node checks as CMD_MAZE_BATTLE,
 * requires the seed stored by CMD_MAZE_BATTLE_START, and passes the node index and buff flags on
 * to BattleHelper.StartJumpBattle.
 */
using System;
using ETModel;

namespace ETHotfix
{
    public class CMD_MAZE_BATTLE_JUMP : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return ClientOpcode.CMD_MAZE_BATTLE_JUMP;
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

            var seed = args.QueryLong("seed");
            // The node index goes into args before the seed check.
            args.Set("id", node.Index);
            if (seed != player.GetBattleSeed(BattleType.Maze))
            {
                return ResponseUtil.CommonError("Battle_NotMatch");
            }

            // mbuff is set without spending BattleBuffCount; the count drops only in
            // CMD_MAZE_BATTLE.
            if (player.MazeInfo.BattleBuffCount > 0)
            {
                args.Set("mbuff", true);
            }

            if (player.MazeInfo.GetBoolean("p28"))
            {
                args.Set("ebuff", true);
            }

            var response = new DData();
            var resp = await BattleHelper.StartJumpBattle(BattleType.Maze, player, args, response);
            // A non-null result from StartJumpBattle is returned in place of response.
            if (resp != null)
            {
                return resp;
            }

            return response;
        }
    }
}
