/*
 * Resolves the battle at the player's current maze node. The node must exist, be in state 1 and be
 * of type 2 or 7. A stored Maze battle result is used if one exists; otherwise one is queried,
 * with buff flags added to args. Either way the stored battle is then removed. A win advances the
 * node, counts the win per battle level, grants storey rewards and opens one waiting node. A loss
 * keeps the enemy's end state. Last, each hero's end state is written into PlayerData: dead
 * heroes' slots are recorded and the heroes are taken off the team, and after a win survivors may
 * be healed.
 */
using System;
using ETModel;

namespace ETHotfix
{
    public class CMD_MAZE_BATTLE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return ClientOpcode.CMD_MAZE_BATTLE;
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

            var response = new DData();

            // One buff charge is consumed per request. It sets mbuff on the args handed to the
            // battle query.
            if (player.MazeInfo.BattleBuffCount > 0)
            {
                args.Set("mbuff", true);
                player.MazeInfo.BattleBuffCount--;
            }

            // The p28 flag is cleared only on a win, so ebuff is requested again after every loss.
            if (player.MazeInfo.GetBoolean("p28"))
            {
                args.Set("ebuff", true);
            }

            var battleData = player.GetBattleDb(BattleType.Maze);
            if (battleData == null)
            {
                battleData = await BattleHelper.QueryBattleAuto(BattleType.Maze, player, args);
                if (battleData == null)
                {
                    return ResponseUtil.CommonError("Data_Error");
                }

                if (battleData != null && !ErrType.IsSuccess(battleData))
                {
                    return player.CommonError(BattleType.Maze, battleData);
                }
            }

            // Removing the stored battle means its result is applied only once.
            player.RemoveBattle(BattleType.Maze);

            var isWin = battleData.QueryBoolean("iswin");
            if (isWin)
            {
                player.MazeInfo.SetBoolean("p28", false);
                MathTeamSystem.Remove(SingleComponent<MatchTeamComponent>.Instance, node.TeamIndex);
                // A type 7 node goes to state 4; a type 2 node goes to state 2.
                node.NodeState = node.NodeType == 7 ? 4 : 2;
                if (node.BattleLevel == 1)
                {
                    player.MazeInfo.BattleCount1++;
                }
                else if (node.BattleLevel == 2)
                {
                    player.MazeInfo.BattleCount2++;
                }

                // Battle level 1 maps to Level1, 3 to Level3, and any other value to Level2. The
                // config is looked up by the current storey.
                var type = node.BattleLevel == 1 ? MazeRewardType.ReardWinLevel1 : MazeRewardType.ReardWinLevel2;
                if (node.BattleLevel == 3)
                {
                    type = MazeRewardType.ReardWinLevel3;
                }

                var bonuses = MazeRewardConfigCategory.Instance
                                .GetConfig(type,
                                     player.MazeInfo.InStorey)
                                ?.GetBonusInfos();
                if (bonuses != null)
                {

                    for (var i = 0; i < bonuses.Count; i++)
                    {
                        player.Role.GiveBonus(bonuses[i], FlowDataType.Maze, 0, 0);
                    }

                    var bonus = player.Role.ExportBonus();
                    response.Set("bonus", bonus);
                    player.MazeInfo.AddRewardData( bonuses);
                }

                player.MazeInfo.EnemyData = null;
                // Winning a type 7 node marks the maze won, raises record 1142 as the assistant
                // command does, and removes the base match team.
                if (node.NodeType == 7)
                {
                    player.MazeInfo.IsWin = true;
                    player.Role.AddTaskRecord(1142, 1);
                    MathTeamSystem.Remove(SingleComponent<MatchTeamComponent>.Instance,player.MazeInfo.BaseTeamIndex);
                }


                // Only the first type 4 node still in state 0, in the order Values enumerates, is
                // set to state 1.
                foreach (MazeNodeEns any in player.MazeNodeContainer.Values)
                {
                    if (any.NodeType == 4 && any.NodeState == 0)
                    {
                        any.NodeState = 1;
                        break;
                    }
                }
            }
            else
            {
                // On a loss, EnemyData holds the enemy team's end cache from the battle fill data;
                // on a win it was cleared above.
                player.MazeInfo.EnemyData = battleData.QueryData("fill")?.QueryData("eteamcacheEnd");
            }

            var team = player.GetTeam(TeamType.MAZE);
            var teamCache = battleData.QueryData("fill")?.QueryData("teamcacheEnd");
            if (teamCache != null)
            {
                foreach (var kv in teamCache)
                {
                    var data = kv.Value as DData;
                    // Keys are unit ids as strings, except ShapeSkillRecord, which is copied into
                    // PlayerData unchanged.
                    if ("ShapeSkillRecord" != kv.Key)
                    {
                        var unit = player.GetUnit(long.Parse(kv.Key));
                        // Unknown or non-hero units hit continue, so they are never written to
                        // PlayerData.
                        if (unit == null || !unit.IsHero())
                        {
                            continue;
                        }

                        var hpp = data.QueryFix64("HpP");
                        if (data.QueryInt("Hp") <= 0)
                        {
                            if (team != null && unit != null)
                            {
                                var slot = team.GetSlot(unit.IID);
                                if (slot != 0)
                                {
                                    // A slot of 0 is not recorded. The self-assignment on the next
                                    // line sends DieData back through its property setter after
                                    // the in-place Set.
                                    player.MazeInfo.DieData.Set(unit.IID.ToString(), slot);
                                    player.MazeInfo.DieData = player.MazeInfo.DieData;
                                }

                                team.UnitDown(unit);
                            }
                        }
                        else
                        {
                            if (isWin && player.MazeInfo.WinCureRemains != null)
                            {
                                foreach (var kv2 in player.MazeInfo.WinCureRemains)
                                {
                                    var remain = MazeRemainsConfigCategory.Instance.Get(kv2);
                                    // Each Restore remain adds AttrValue[0]/100 to the hp
                                    // fraction, capped at 1, unless the fraction is 0. Example:
                                    // HpP 0.6 with value 20 gives 0.8, and MaxHp 1000 then gives
                                    // Hp 800.
                                    if (remain != null && MazeRemainsAchieveType.Restore == remain.Achieve && hpp != (Fix64)0)
                                    {
                                        hpp += remain.AttrValue[0] / 100f;
                                        if (hpp >= (Fix64)1.0f)
                                        {
                                            hpp = (Fix64)1.0f;
                                        }

                                        data.SetInt("Hp", (data.QueryInt("MaxHp") * hpp).int_value);
                                        data.Set("HpP", hpp);
                                    }
                                }
                            }
                        }
                    }

                    // Dead and living heroes alike overwrite their earlier entry here.
                    player.MazeInfo.PlayerData.Set(kv.Key, data);
                }

                // The self-assignment passes the updated PlayerData through its setter once all
                // entries are set.
                player.MazeInfo.PlayerData = player.MazeInfo.PlayerData;
            }

            return response;
        }
    }
}
