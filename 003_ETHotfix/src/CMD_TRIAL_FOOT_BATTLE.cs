/*
 * Settles a finished trial battle. It drops the stored battle, and on a win it grants the node's
 * rewards and advances win state and remains counters. It then merges the reported hero states
 * into the trial's player data and stores the enemies' remaining HpP, SkillP and HolyP on the
 * battle node. Heroes reported at 0 HpP are taken off the team. The node is the one at InNode on
 * InStorey, so this must follow a battle started there.
 */
using System;
using System.Collections.Generic;
using ETModel;


namespace ETHotfix
{
    [Message(HeroTrialOpcode.CMD_TRIAL_FOOT_BATTLE)]
    public class CMD_TRIAL_FOOT_BATTLE : RoleCommand
    {
        public override ushort GetMsgID() { return HeroTrialOpcode.CMD_TRIAL_FOOT_BATTLE; }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            DData ret = new DData();
            bool isWin = args.QueryBoolean("isWin");
            DData metaDataPlayer = args.QueryData("playerData");
            DData metaDataEnemy = args.QueryData("enemyData");
            int teamNO = args.QueryInt("teamNo");
            BattleType type = BattleType.Trial;
            // The battle record is cleared before anything else, whether the fight was won or
            // lost.
            player.RemoveBattle(type);

            TrialInfo info = player.Trial;
            long iid = TrialNodeEns.GetIID(info.InNode, info.InStorey);
            TrialBattleNodeEns nodeEns = player.TrialNodeContainer.GetNodeByIID(iid) as TrialBattleNodeEns;
            if (isWin)
            {
                List<RewardInfo> rewardInfos = new List<RewardInfo>();
                // Rewards depend on the node's event type, read from the battle node.
                info.GetBattleReward(rewardInfos, (TrialEventType)nodeEns.Type);
                nodeEns.IsStart = true;
                for (int i = 0; i < rewardInfos.Count; i++)
                {
                    // For TrialPrint rewards, GetProfit may add an extra-bonus grant first; the
                    // base amount is always granted on the line after.
                    if (rewardInfos[i].Id == ItemConfig.TrialPrint)
                    {
                        int num1 = player.Role.GetProfit((int)rewardInfos[i].Num, PlayerAttrType.TrialPrint);
                        if (num1 > 0)
                        {
                            player.GiveBonus(rewardInfos[i].Id, num1, LogFrom.Trial, MagicType.ExtraBonus);
                        }
                    }
                    player.GiveBonus(rewardInfos[i].Id, (int)rewardInfos[i].Num, LogFrom.Trial);
                }
                // Winning moves the stand onto the battle node.
                info.InStand = info.InNode;
                // Beating the boss node on storey 3 finishes the whole trial: IsWin is set,
                // BeatCount rises and theme progress is added.
                if (info.InStorey == 3 && nodeEns.Type == (int)TrialNodeType.BossBattle)
                {
                    info.IsWin = true;
                    info.BeatCount += 1;
                    player.Role.AddThemeProg(ThemeTaskPoolConfig.PassTrial);
                }

                // Every remains entry counting wins gets its v value raised by one per won battle.
                DData remains = info.RemainsWinData;
                foreach (KeyValuePair<string, object> kv in remains)
                {
                    int valuet = (kv.Value as DData).QueryInt("v");
                    (kv.Value as DData).Set("v", valuet + 1);
                }
                info.RemainsWinData = remains;
            }

            TeamEns team = player.GetTeam(teamNO);
            foreach (KeyValuePair<string, object> kv in metaDataPlayer)
            {
                DData source = info.PlayerData.QueryData(kv.Key);
                int hp = (kv.Value as DData).QueryInt("HpP");
                if (isWin)
                {
                    // On a win, each remains of type 7 heals living heroes by AttrValue[0], capped
                    // at 100, and several such remains stack. For example, HpP 60 with one remains
                    // of 20 becomes 80.
                    foreach (int remain in info.WinCureRemains)
                    {
                        TrialRemainsConfig _config = TrialRemainsConfigCategory.Instance.Get(remain);
                        if (_config != null && _config.Type == 7 && hp != 0)
                        {
                            hp = hp + _config.AttrValue[0];
                            if (hp >= 100)
                            {
                                hp = 100;
                            }
                        }
                    }
                }

                // A hero not yet tracked is stored with its whole reported entry; a known hero has
                // only HpP, SkillP and HolyP updated.
                if (source == null)
                {
                    (kv.Value as DData).SetInt("HpP", hp);
                    info.PlayerData.Set(kv.Key, kv.Value as DData);
                }
                else
                {
                    source.Set("HpP", hp);
                    source.Set("SkillP", (kv.Value as DData).QueryInt("SkillP"));
                    source.Set("HolyP", (kv.Value as DData).QueryInt("HolyP"));
                }

                // The reported HpP is checked; healing skips heroes at 0, so a hero reported at 0
                // still ends at 0. Such heroes are downed in the team used for the fight.
                if ((kv.Value as DData).QueryInt("HpP") == 0)
                {
                    UnitEns unit = player.GetUnit(long.Parse(kv.Key));
                    if (team != null && unit != null)
                    {
                        team.UnitDown(unit);
                    }
                }
                info.PlayerData = info.PlayerData;
            }

            foreach (KeyValuePair<string, object> kv in metaDataEnemy)
            {
                // Enemy keys are slot numbers, mapped to their position in AllTrialSlot; a slot
                // not found falls to index 0.
                int tempIndex = int.Parse(kv.Key);
                int tempTrialIndex = 0;
                for (int i = 0; i < GlobalConstant.AllTrialSlot.Length; i++)
                {
                    if (GlobalConstant.AllTrialSlot[i] == tempIndex)
                    {
                        tempTrialIndex = i;
                        break;
                    }
                }
                nodeEns.HpP[tempTrialIndex] = (kv.Value as DData).QueryInt("HpP");
                nodeEns.CdP[tempTrialIndex] = (kv.Value as DData).QueryInt("SkillP");
                nodeEns.HolyP[tempTrialIndex] = (kv.Value as DData).QueryInt("HolyP");
            }
            // Self-assignment passes the in-place edited arrays back through the property setters.
            nodeEns.HpP = nodeEns.HpP;
            nodeEns.CdP = nodeEns.CdP;
            nodeEns.HolyP = nodeEns.HolyP;

            ret.SetBoolean("isWin", isWin);
            ret.Set("bonus", player.Role.ExportBonus());
            TA.LogTrial(player.Role, TrialTAType.NodeID, "1");
            TA.LogTrial(player.Role, 300, isWin ? "1" : "0");
            if (isWin)
            {
                TA.LogTrial(player.Role, TrialTAType.NodeFlag, "1");
            }
            return ret;
        }
    }
}
