/*
 * Grants a player's remaining maze rewards in one step, provided they meet the unlock, power and
 * task-record thresholds. If two days have passed since the maze's refresh time, the maze data is
 * refreshed first. Otherwise the command proceeds only while the current maze is not yet won. It
 * sums every configured bonus per class id, subtracts amounts already recorded in RewardData, and
 * grants the positive remainders. It then records those grants and returns the exported bonus.
 * When nothing is granted it returns plain success.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class CMD_MAZE_ASSISTANT : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return ClientOpcode.CMD_MAZE_ASSISTANT;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            // All three conditions must hold. Record 1142 is itself raised by one at each grant
            // below.
            if (!(player.IsUnlock(FunctionUnlockIdConst.GuideMazeRemain) &&
                  player.MaxPower >= CommonConfig.MazeAssistant[0]
                  && player.Role.GetTaskRecord(1142)
                  >= CommonConfig.MazeAssistant[1]))
            {
                return ResponseUtil.CommonError( "Data_Error");
            }
            
            var refresh = false;
            // Two days are 172800 seconds. If RefreshTime equals the start of day D, this branch
            // is taken once the current day start reaches D+2.
            if (DateMgr.Game.GetDayStartTime() >= (player.MazeInfo.RefreshTime + 2 * 86400))
            {
                player.MazeInfo.RefreshDataEx(player);
                refresh = true;
                player.Role.AddTaskRecord(1141,3);
                var activity = player.Role.GetActivity(ActivityType.Maze);
                if (activity != null)
                {
                    activity.ProgValue+=3;
                }
            }
            else
            {
                // If the maze is already won, refresh stays false and the call ends with Success
                // and no rewards until the two-day refresh.
                refresh = !player.MazeInfo.IsWin;
                if (refresh)
                {
                    // Example: InStorey 1 with that storey's bonus flag set gives 4 - 1 - 1 = 2.
                    var times = 4 - player.MazeInfo.InStorey -
                                (player.MazeInfo.GetBonusFlags(player.MazeInfo.InStorey) ? 1 : 0);
                    player.Role.AddTaskRecord(1141,times);
                    var activity = player.Role.GetActivity(ActivityType.Maze);
                    if (activity != null)
                    {
                        activity.ProgValue+=times;
                    }
                }
            }

            if (refresh)
            {
                player.Role.AddTaskRecord(1142,1);
                // Setting IsWin here makes a repeat call within the same period skip the reward
                // block.
                player.MazeInfo.IsWin = true;
                var bonusMap = new Dictionary<int, int>();
                // Keys 1 to 3 pair with fixed totals minus counters read from NoBattleData. For
                // example, k2_1 = 1 gives key 2 a winCount of 3. A count of zero or below adds
                // nothing for that kind.
                var maps = new Dictionary<int, (int winCount, int jumpCount)>();
                maps.Add(1, (6 - player.MazeInfo.NoBattleData.QueryInt("k1_1"), 0));
                maps.Add(2, (4 - player.MazeInfo.NoBattleData.QueryInt("k2_1"), 2 - player.MazeInfo.NoBattleData.QueryInt("k2_2")));
                maps.Add(3, (2 - player.MazeInfo.NoBattleData.QueryInt("k3_1"), 4 - player.MazeInfo.NoBattleData.QueryInt("k3_2")));
                
                
                foreach (var map in maps)
                {
                    if (map.Value.winCount > 0)
                    {
                        var bonusInfos = MazeRewardConfigCategory.Instance.GetConfig(MazeRewardType.AssistantWinBonus, map.Key)?.GetBonusInfos();
                        foreach(var bonus in bonusInfos)
                        {
                            if (!bonusMap.ContainsKey(bonus.ClassId))
                            {
                                bonusMap.Add(bonus.ClassId,0);
                            }

                            // Each config amount is scaled by how many wins remain for that key.
                            bonusMap[bonus.ClassId] += bonus.Amount * map.Value.winCount;
                        }
                    }
                    
                    if (map.Value.jumpCount > 0)
                    {
                        var bonusInfos = MazeRewardConfigCategory.Instance.GetConfig(MazeRewardType.AssistantJumpBonus, map.Key)?.GetBonusInfos();
                        foreach(var bonus in bonusInfos)
                        {
                            if (!bonusMap.ContainsKey(bonus.ClassId))
                            {
                                bonusMap.Add(bonus.ClassId,0);
                            }

                            bonusMap[bonus.ClassId] += bonus.Amount * map.Value.jumpCount;
                        }
                    }
                    
                }

                // For each index 1 to 3, the no-win box amounts are added six times and the win
                // box amounts once. The bonus flag for that index is also set.
                for (int i = 1; i <= 3; i++)
                {
                    var bonusInfos = MazeRewardConfigCategory.Instance.GetConfig( MazeRewardType.ReardNoWinBox,i)?.GetBonusInfos();
                    foreach (var bonus in bonusInfos)
                    {
                        if (!bonusMap.ContainsKey(bonus.ClassId))
                        {
                            bonusMap.Add(bonus.ClassId,0);
                        }

                        bonusMap[bonus.ClassId] += bonus.Amount * 6;
                    }
                    
                    player.MazeInfo.SetBonusFlags(i);
                    bonusInfos = MazeRewardConfigCategory.Instance.GetConfig( MazeRewardType.ReardWinBox,i)?.GetBonusInfos();
                    foreach (var bonus in bonusInfos)
                    {
                        if (!bonusMap.ContainsKey(bonus.ClassId))
                        {
                            bonusMap.Add(bonus.ClassId,0);
                        }

                        bonusMap[bonus.ClassId] += bonus.Amount;
                    }
                    
                }
                
                // The level-3 win reward under key 1 is added a single time.
                var bonusInfos2 = MazeRewardConfigCategory.Instance.GetConfig( MazeRewardType.ReardWinLevel3,1)?.GetBonusInfos();
                foreach (var bonus in bonusInfos2)
                {
                    if (!bonusMap.ContainsKey(bonus.ClassId))
                    {
                        bonusMap.Add(bonus.ClassId,0);
                    }

                    bonusMap[bonus.ClassId] += bonus.Amount;
                }

                // RewardData keys are class ids stored as strings. Subtracting what was recorded
                // leaves only the ungranted part. For example, 500 summed minus 200 recorded
                // grants 300.
                if (player.MazeInfo.RewardData != null && player.MazeInfo.RewardData.Count > 0)
                {
                    foreach (var kv in player.MazeInfo.RewardData)
                    {
                        var k = int.Parse(kv.Key);
                        if (bonusMap.ContainsKey(k))
                        {
                            bonusMap[k] -= (int)kv.Value;
                        }
                    }
                }
                   
                var rewardList = new List<BonusInfo>();       
                foreach (var kv in bonusMap)
                {
                    // Class ids already fully granted or over-granted end at zero or below and are
                    // skipped.
                    if (kv.Value <= 0)
                    {
                        continue;
                    }
                    
                    rewardList.Add( BonusInfo.Build(kv.Key,kv.Value,0));
                    player.Role.GiveBonus(kv.Key, kv.Value, FlowDataType.Maze, 0, 0);
                }
                // Recording the new grants lets any later total subtract them as well.
                player.MazeInfo.AddRewardData( rewardList);
                
                var response = new DData();
                var exportBonus = player.Role.ExportBonus();
                response.Set("bonus", exportBonus);
                return response;
            }

            return ResponseUtil.Success;
        }
    }
}
