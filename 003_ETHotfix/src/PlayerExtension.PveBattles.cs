/*
 * Battle setup helpers on Player. GetPlayerBattleTeam finds an opponent team near a target power:
 * first the player's own teams, then random players in the zone, and as a last resort the player's
 * own team scaled by a TeamPlus factor. CheckRaceTower runs the race tower entry checks in order
 * and returns null on success or an error DData on the first failure. BalanceRaceTower settles a
 * race tower fight. GetTrialEnemy builds the team data for a trial node from a random robot and
 * the node's remaining HP, skill and holy percentages.
 */
using ETModel;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    public static partial class PlayerExtension
    {
        /// <summary>
        /// 按战力获取一支对战队伍
        /// </summary>
        /// <param name="player"></param>
        /// <param name="power">目标战力, 为0时取玩家最高战力</param>
        /// <returns></returns>
        public static async ETTask<DData> GetPlayerBattleTeam(this Player player, long power = 0L)
        {
            if (power == 0L)
            {
                power = player.MaxPower;
            }
            // The offset is 10% of the target power, clamped to between 10,000 and 300,000.
            // Example: 500,000 gives 50,000, 50,000 gives 10,000, and 5,000,000 gives 300,000.
            long offset = Math.Clamp((long)(power * 0.1f), 10000L, 300000L);
            DData teamDb = null;
            // The player's own teams are only tried when their max power is within the offset of
            // the target. With the default power of 0 this always holds.
            if (Mathf.Abs(player.MaxPower - power) <= offset)
            {
                teamDb = player.GetTeamDb(TeamType.Normal);
                if (CheckBattleTeamPower(teamDb, power, offset))
                {
                    return teamDb;
                }
                var raceTowerTeam = player.GetTeamDb(TeamType.RaceTower);
                if (CheckBattleTeamPower(raceTowerTeam, power, offset))
                {
                    return raceTowerTeam;
                }
            }

            // 从同区战力相近的玩家中随机挑选
            DData playerTeam = null;
            // The zone query covers power ± offset. The player's own guid is passed to the query
            // and also skipped in the loop.
            var playerList = await SingleComponent<PlayerComponent>.Instance.QueryZonePlayersByPower(power - offset, power + offset, player.Guid, 0);
            if (playerList != null)
            {
                // The list is shuffled, so the first candidate whose team fits is a random one.
                ListHelper.SortRandom(playerList);
                for (int i = 0; i < playerList.Count; i++)
                {
                    var record = playerList[i];
                    if (record.Guid == player.Guid) continue;
                    // Candidate teams are fetched one at a time until a fit is found.
                    var team = await Api.Player.GetTeamAsync(record.Guid, TeamType.Normal);
                    if (CheckBattleTeamPower(team, power, offset))
                    {
                        playerTeam = team;
                        break;
                    }
                }
            }
            if (playerTeam != null)
            {
                return playerTeam;
            }

            // 找不到合适的队伍, 用自己的队伍按战力加成
            if (teamDb == null)
            {
                teamDb = player.GetTeamDb(TeamType.Normal);
            }
            var teamPower = TeamData.GetTempTeamPower(teamDb);
            // The fallback factor is the target power divided by the team's power. Example: target
            // 600,000 and team 400,000 give 1.5.
            var plus = (Fix64)(power * 1f / teamPower);
            DDataHelper.PlusFix64(teamDb, "TeamPlus", plus);
            return teamDb;
        }

        /// <summary>
        /// 队伍战力是否在目标战力的浮动范围内
        /// </summary>
        public static bool CheckBattleTeamPower(DData teamDb, long power, long offset = 10000L)
        {
            if (teamDb == null) return false;
            // The comparison is inclusive. A null team never fits.
            return Math.Abs(TeamData.GetTempTeamPower(teamDb) - power) <= offset;
        }

        /// <summary>
        /// 检测该玩家势力塔的战斗
        /// </summary>
        /// <param name="player"></param>
        /// <param name="level"></param>
        /// <param name="race"></param>
        /// <returns></returns>
        public static DData CheckRaceTower(this Player player, int level, int race)
        {
            // The checks run in order: unlock, open race, open weekday, next level, already
            // finished, remaining tries, team present.
            if (!player.IsUnlock(UnlockKind.RaceTower))
            {
                return ResponseUtil.CommonError("Unlock_Function");
            }

            if (!CommonConfig.RaceTowerOpenRaces.Contains(race))
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            int day = DateMgr.Game.GetDayOfWeek();
            if (!CommonHelper.Instance.GetRaceTowerOpenDay(race).Contains(day))
            {
                return ResponseUtil.CommonError("RaceTower_Over");
            }

            // Only the level right after the last cleared level of this race can be fought.
            var nextLevel = player.GetRecord(RecordType.LastRaceTower, race) + 1;
            if (level != nextLevel)
            {
                return ResponseUtil.CommonError("Battle_NotMatch");
            }

            // The level type is 56000 + (race − 1) × 1000, so race 1 gives 56000 and race 3 gives
            // 58000. BalanceRaceTower uses the same formula for bonuses.
            if (SingleComponent<LevelHelper>.Instance.IsFinishLv(56000 + (race - 1) * 1000, level))
            {
                return ResponseUtil.CommonError("RaceTower_Finish");
            }

            var leftTimes = player.Role.GetRaceTowerLeftTimes(race);
            if (leftTimes <= 0)
            {
                return ResponseUtil.CommonError("RaceTower_Floor");
            }

            var teamType = TeamType.RaceTower;
            var teamEns = player.Role.GetTeam(teamType);
            if (teamEns == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            return null;
        }

        /// <summary>
        /// xx势力塔战斗结算
        /// </summary>
        /// <param name="player"></param>
        /// <param name="isWin"></param>
        /// <param name="race"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public static async ETTask<DData> BalanceRaceTower(this Player player, bool isWin, int race, int level)
        {
            var role = player.Role;
            var response = new DData();
            if (isWin)
            {
                // 处理排行
                bool isSameDay = role.SerProfile.RaceTowerTime == DateMgr.Game.GetDayStartTime();
                // Each race has its own rank type, offset from GLLYM by race − 1, and the cleared
                // level is the score.
                await Api.Rank.TryInsertAsync(role, RankType.GLLYM + (race - 1), level, 0, 0);

                // 处理奖励
                var bonus = SingleComponent<LevelHelper>.Instance.GetLevelBouns((LevelType)(56000 + (race - 1) * 1000), level);
                if (bonus != null)
                {
                    player.AddGold(bonus.Gold, "势力塔");
                    player.AddDiamond(bonus.Diamond, "势力塔");
                    player.AddUnitExp(bonus.UnitExp, "势力塔");
                    var bonusInfos = bonus.GetBonusInfos();
                    player.GiveBonus(bonusInfos, "势力塔");
                }
                // 处理属性
                if (isSameDay)
                {
                    // The day count record is lowered by 1 only when the stored time equals
                    // today's start.
                    player.AddRecord(RecordType.DayRaceTowerTime, race, -1);
                }
                player.SetRecord(RecordType.LastRaceTower, race, level);
            }

            // 这里统计是否每日任务, 修改为战斗结束即可
            if (player.GetDailyRecord(RecordType.RaceMissionDaily) == 0)
            {
                role.AddWeeklyTaskProg(TaskConditionType.RaceMissionDaily);
            }
            player.AddDailyRecord(RecordType.RaceMissionDaily, 1);

            // On every settle, win or loss, the stored time is reset and the race's count is
            // increased. The last-win time is set only on a win. The response is always an empty
            // DData.
            role.SerProfile.RaceTowerTime = 0;
            role.SerProfile.AddRaceTowerTimes(race);
            if (isWin)
            {
                role.SerProfile.SetLastRaceTowerTime(race, DateMgr.Game.Now);
            }
            return response;
        }
        #region 获取函试战斗数据
        public static DData GetTrialEnemy(this Player player, int nodeId, int type, bool reject = true)
        {
            var trialType = (TrialEventType)type;
            var battleNode = player.Trial.CheckFirstExecution(player, nodeId, type);
            var data = new DData();
            var monster = player.Trial.GetRandomRobote(nodeId, trialType);
            var battleData = battleNode as TrialBattleNodeEns;
            data.Add(PlayerConstant.ActorId, battleData.ActorId);
            data.Add(PlayerConstant.NodeId, nodeId);
            var monsterList = new List<DData>();
            var myList = new List<DData>();
            var sourceList = monster.QueryDataList(RoleConstant.SlotInfos, false);
            // This loop relies on the HpP, CdP and HolyP arrays being at least as long as
            // AllTrialSlot, because they are indexed by slot position.
            for (int i = 0; i < GlobalConstant.AllTrialSlot.Length; i++)
            {
                monsterList.Add(new DData()
                {
                    { AttrConstant.SlotId, GlobalConstant.AllTrialSlot[i] },
                    { AttrConstant.HpP, battleData.HpP[i] },
                    { AttrConstant.SkillP, battleData.CdP[i] },
                    { AttrConstant.HolyP, battleData.HolyP[i] }
                });
                // With reject set, only the first slot info matching each trial slot that still
                // has HP is kept.
                if (battleData.HpP[i] > 0 && reject)
                {
                    foreach (var slotData in sourceList)
                    {
                        var slot = slotData.QueryInt(AttrConstant.Slot, 0);
                        if (slot == GlobalConstant.AllTrialSlot[i])
                        {
                            myList.Add(slotData);
                            break;
                        }
                    }
                }
            }

            if (reject)
            {
                foreach (var slotData in sourceList)
                {
                    var slot = slotData.QueryInt(AttrConstant.Slot, 0);
                    // These fixed slots are always kept alongside the surviving trial slots,
                    // whatever their HP.
                    if (slot == 10000 || slot == 301 || slot == GlobalConstant.TurretRoboteSlot || slot == 304)
                    {
                        myList.Add(slotData);
                    }
                }
                data.Add(RoleConstant.SlotInfos, myList);
            }
            else
            {
                // Without reject, every slot info from the robot is sent unfiltered.
                data.Add(RoleConstant.SlotInfos, monster.QueryDataList(RoleConstant.SlotInfos, false));
            }
            data.Add(RoleConstant.SlotsData, monsterList);
            data.Add(RoleConstant.Shape, monster.QueryInt(RoleConstant.Shape));
            data.Add(PlayerConstant.TeamType, monster.QueryInt(PlayerConstant.TeamType));
            data.Add(PlayerConstant.TrialEventType, type);
            data.Add(PlayerConstant.ConfigId, monster.QueryInt(PlayerConstant.ConfigId));
            data.Add(AttrConstant.Icon, monster.QueryInt(AttrConstant.Icon));
            // The assembled data is wrapped under the key "team".
            return new DData("team", data);
        }
        #endregion
    }
}
