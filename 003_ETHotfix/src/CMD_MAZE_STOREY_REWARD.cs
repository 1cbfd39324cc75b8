/*
 * Grants the current storey's reward box once CheckStoreyReward allows it. It sets that storey's
 * bonus flag and adds one to activity progress and task record 1141. On storey 3 it also resets
 * the battle and box counters. It then replaces every node with node 11, built from t 7 and s 1,
 * at battle level 3.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_MAZE_STOREY_REWARD : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return ClientOpcode.CMD_MAZE_STOREY_REWARD;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            if (player.MazeInfo.CheckTimeOver())
            {
                return ResponseUtil.CommonError( "MazeTimeOver");
            }

            if (!player.MazeInfo.CheckStoreyReward())
            {
                return ResponseUtil.CommonError( "Data_Error");
            }
            // CMD_MAZE_NEXT requires this flag before it advances.
            player.MazeInfo.SetBonusFlags(player.MazeInfo.InStorey);
            var activity = player.Role.GetActivity(ActivityType.Maze);
            if (activity != null)
            {
                activity.ProgValue++;
            }
            player.Role.AddTaskRecord(1141,1);
            // The granted bonuses are added to RewardData, so CMD_MAZE_ASSISTANT does not pay them
            // again.
            var bonuses = MazeRewardConfigCategory.Instance.GetConfig(MazeRewardType.ReardWinBox,player.MazeInfo.InStorey)?.GetBonusInfos();
            if (bonuses != null)
            {
                for (int i = 0; i < bonuses.Count; i++)
                {
                    player.Role.GiveBonus(bonuses[i], FlowDataType.Maze, 0, 0 );
                }
                player.MazeInfo.AddRewardData( bonuses);
            }

            if (player.MazeInfo.InStorey == 3)
            {
                // Clearing the container first leaves node 11 as the only node, and InNode is
                // pointed at it.
                player.MazeNodeContainer.Clear();
                player.MazeInfo.InNode = 11;
                player.MazeInfo.BattleCount1 = 0;
                player.MazeInfo.BattleCount2 = 0;
                player.MazeInfo.BattleProb = 3;
                player.MazeInfo.BoxCount = 0;

                player.MazeNodeContainer.New("11", new DData(){
                    {"t", 7},{"s",1}
                });
                player.MazeNodeContainer.GetNode(player.MazeInfo.InNode).BattleLevel = 3;
                
            }
            return ResponseUtil.Success;
        }
    }
}
