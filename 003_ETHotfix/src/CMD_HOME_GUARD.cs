/*
 * Handles the client commands for the home guard mode. Each nested RoleCommand pairs a message ID
 * with a ProcessCommand that reads and changes player.HomeGuardInfo, then returns either a DData
 * response or a common error. Placement (8300) and swapping (8304) write unit iids into the Slots
 * map, which is keyed by slot number as a string. Battle start (8301) resets the per-battle
 * UnitLevel, Equip and AssistLevel, stores a seed and registers a team. Assist selection (8302)
 * then changes those per-battle maps, and battle end (8303) reads the registered team to pay out
 * rewards or charge a lost attempt.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_HOME_GUARD
    {
        public CMD_HOME_GUARD() { }

        // 上阵 下阵 替换
        public class CMD_HOME_GUARD_UP_DOWN : RoleCommand
        {
            public override ushort GetMsgID() { return 8300; }
            /// <summary>
            /// Toggles a unit. If it is already in the team it is taken down; otherwise it goes
            /// into the first free slot of its type. The response carries the affected slot under
            /// "s".
            /// </summary>
            public override async ETTask<DData> ProcessCommand(Player player, DData args)
            {
                long iid = args.QueryLong(CommandArgType.iid);
                UnitEns unit = player.GetUnit(iid);
                if (null == unit)
                    return ResponseUtil.CommonError(ErrCode.Data_Error);
                // This check runs before both branches, so a unit rejected here can be neither
                // placed nor taken down.
                if (player.HomeGuardInfo.CheckSameInTeam(iid))
                    return ResponseUtil.CommonError(ErrCode.Unit_Up_SameConfig);

                if (player.HomeGuardInfo.InTeam(iid))
                {
                    // A null or empty key from DownUnit skips this return and ends at the
                    // Data_Error below.
                    string key = player.HomeGuardInfo.DownUnit(iid);
                    if (!string.IsNullOrEmpty(key))
                        return new DData("s", key);
                }
                else
                {
                    // 只有展示界面手动上阵 防止掉落时错误提示
                    if (!args.QueryBoolean(CommandArgType.e))
                    {
                        // 满足解锁等级时动态判断是否解锁格位，若没解锁则不允许上阵
                        HomeGuardLevelConfig nextConfig = HomeGuardLevelConfigCategory.Instance.Get(player.HomeGuardInfo.Level + 1);
                        // Get(Level + 1) is the next level's config. When there is none, the lock
                        // check is skipped and placement is allowed.
                        if (nextConfig != null && !player.HomeGuardInfo.CheckSlotLock(nextConfig.LockSlot))
                        {
                            return ResponseUtil.CommonError(ErrCode.HomeGuard_Team_Max);
                        }
                    }
                    // Slots is created on first placement, so later reads in the other commands
                    // can find it.
                    if (player.HomeGuardInfo.Slots == null)
                        player.HomeGuardInfo.Slots = new DData();

                    // Guard units may only use the guard slot list, and every other unit type uses
                    // the charger list. Slots are tried in list order.
                    var slots = unit.Config().UnitType == UnitType.Guard ? GlobalConstant.HomeGuardSlotGuard : GlobalConstant.HomeGuardSlotCharger;
                    foreach (int i in slots)
                    {
                        // A slot counts as free if it has no entry or its iid is 0. Example: with
                        // list {1,2,3}, where "1" holds iid 5 and "2" holds iid 0, the unit goes
                        // into slot 2 and the response is s=2.
                        if (player.HomeGuardInfo.Slots.TryGetValue($"{i}", out var value))
                        {
                            if (((DData)value).QueryLong("iid", 0) == 0)
                            {
                                player.HomeGuardInfo.Slots.Set($"{i}", new DData("iid", iid));
                                // Assigning the property to itself runs its setter after the map
                                // was changed in place.
                                player.HomeGuardInfo.Slots = player.HomeGuardInfo.Slots;
                                return new DData("s", i);
                            }
                        }
                        else
                        {
                            player.HomeGuardInfo.Slots.Set($"{i}", new DData("iid", iid));
                            player.HomeGuardInfo.Slots = player.HomeGuardInfo.Slots;
                            return new DData("s", i);
                        }
                    }
                    // Reached only when every slot in the type's list holds a non-zero iid.
                    return ResponseUtil.CommonError(ErrCode.Unit_Up_Full);
                }

                return ResponseUtil.CommonError(ErrCode.Data_Error);
            }
        }

        // 替换位置
        public class CMD_HOME_GUARD_CHANGE_UNIT : RoleCommand
        {
            public override ushort GetMsgID() { return 8304; }
            /// <summary>
            /// Moves the unit in "slot" to "toSlot". Whatever was in toSlot moves back into "slot",
            /// or "slot" is emptied.
            /// </summary>
            public override async ETTask<DData> ProcessCommand(Player player, DData args)
            {
                if (player.HomeGuardInfo.Slots == null)
                    return ResponseUtil.CommonError(ErrCode.Data_Error);

                int slot = args.QueryInt("slot");
                int toSlot = args.QueryInt("toSlot");

                long iid = 0;
                // If "slot" has no entry, iid stays 0, and the request continues only if GetUnit
                // finds a unit for it.
                if (player.HomeGuardInfo.Slots.TryGetValue(slot + "", out var value))
                {
                    iid = ((DData)value).QueryLong(CommandArgType.iid);
                }
                UnitEns unit = player.GetUnit(iid);
                if (unit == null)
                    return ResponseUtil.CommonError(ErrCode.Data_Error);

                var slots = unit.Config().UnitType == UnitType.Guard ? GlobalConstant.HomeGuardSlotGuard : GlobalConstant.HomeGuardSlotCharger;
                HomeGuardLevelConfig nextConfig = HomeGuardLevelConfigCategory.Instance.Get(player.HomeGuardInfo.Level + 1);
                // toSlot must belong to the moving unit's type list and must not appear in the
                // next level's LockSlot. When there is no next-level config or LockSlot is null,
                // only the type check applies.
                if (System.Array.IndexOf(slots, toSlot) < 0 || (nextConfig?.LockSlot != null && System.Array.IndexOf(nextConfig.LockSlot, toSlot) >= 0))
                    return ResponseUtil.CommonError(ErrCode.Data_Error);

                long toIid = 0;
                if (player.HomeGuardInfo.Slots.TryGetValue(toSlot + "", out var data))
                {
                    toIid = ((DData)data).QueryLong(CommandArgType.iid);
                }
                // The target is written before the old occupant is examined. Example: slot 1 holds
                // A and slot 2 holds B; afterwards slot 2 holds A and slot 1 holds B. If slot 2
                // had no unit, slot 1 becomes iid 0.
                player.HomeGuardInfo.Slots.Set($"{toSlot}", new DData("iid", iid));

                UnitEns toUnit = player.GetUnit(toIid);
                if (toUnit != null)
                {
                    player.HomeGuardInfo.Slots.Set($"{slot}", new DData("iid", toIid));
                }
                else
                {
                    player.HomeGuardInfo.Slots.Set($"{slot}", new DData("iid", 0));
                }
                player.HomeGuardInfo.Slots = player.HomeGuardInfo.Slots;
                return ResponseUtil.Success;
            }
        }

        // 战斗
        public class CMD_HOME_GUARD_BATTLE : RoleCommand
        {
            public override ushort GetMsgID() { return 8301; }
            /// <summary>
            /// The e flag selects endless mode. Normal mode fights the config at Level + 1, so it
            /// fails once no such config exists.
            /// </summary>
            public override async ETTask<DData> ProcessCommand(Player player, DData args)
            {
                bool isEndless = args.QueryBoolean(CommandArgType.e);

                int level = player.HomeGuardInfo.Level;
                HomeGuardLevelConfig currentConfig = HomeGuardLevelConfigCategory.Instance.Get(level + 1);
                if (!isEndless && currentConfig == null)
                {
                    return ResponseUtil.CommonError();
                }

                // Starting a battle does not spend BattleNum. Only a loss reported to 8303
                // decrements it.
                if (player.HomeGuardInfo.BattleNum <= 0)
                    return ResponseUtil.CommonError(ErrCode.HomeGuard_NoTimes);
                if (!player.HomeGuardInfo.CheakTeam())
                    return ResponseUtil.CommonError(ErrCode.Team_Cant_Empty);

                if (!isEndless && !player.HomeGuardInfo.CheckUnlockLevel())
                    return ResponseUtil.CommonError(ErrCode.HomeGuard_Battle_Lock);

                if (isEndless && !player.IsUnlock(UnlockKind.HomeGuardEndless))
                    return ResponseUtil.CommonError(ErrCode.HomeGuard_Battle_Lock);

                // Every slot entry gets lv 1. The comparison below is against the value just read,
                // so entries holding iid 0 also produce a "0" key.
                player.HomeGuardInfo.UnitLevel = new DData();

                foreach (var kv in player.HomeGuardInfo.Slots)
                {
                    var iid = ((DData)kv.Value).QueryLong(CommandArgType.iid);
                    if (((DData)kv.Value).QueryLong(CommandArgType.iid) == iid)
                    {
                        player.HomeGuardInfo.UnitLevel.Set($"{iid}", new DData("lv", 1));
                    }
                }
                player.HomeGuardInfo.UnitLevel = player.HomeGuardInfo.UnitLevel;

                // Equip and AssistLevel are cleared here, so assists picked through 8302 last only
                // for one battle.
                player.HomeGuardInfo.Equip = new DData();
                player.HomeGuardInfo.AssistLevel = 0;

                // The seed is kept in HomeGuardInfo, passed into the registered battle and
                // returned to the client as "seed".
                long seed = IdGenerater.GenerateId();
                player.HomeGuardInfo.RandomSeed = seed;

                // Endless mode takes its battle id and unit level from HomeGuardInfo and uses a
                // fixed quality of 3. Normal mode takes all three from the level config.
                int battleId = isEndless ? player.HomeGuardInfo.GetEndlessBattleId() : currentConfig.Id;
                int unitLevel = isEndless ? player.HomeGuardInfo.GetEndlessUnitLevel() : currentConfig.UnitLevel;
                int unitQuality = isEndless ? 3 : currentConfig.UnitQuality;

                // The team data registered here is what 8303 later reads back with GetBattleTeam.
                player.AddBattle(BattleType.HomeGuard, seed, TeamType.Main, true, player.HomeGuardInfo.GetTeamDb(unitLevel, unitQuality, battleId, isEndless));
                return new DData(CommandArgType.seed, seed);
            }
        }

        // 战斗结束
        public class CMD_HOME_GUARD_BATTLE_OVER : RoleCommand
        {
            public override ushort GetMsgID() { return 8303; }
            /// <summary>
            /// isWin comes from the client. Only endless wins are passed to
            /// BattleHelper.QueryBattleAuto for checking, and normal wins are accepted as sent.
            /// </summary>
            public override async ETTask<DData> ProcessCommand(Player player, DData args)
            {
                bool isWin = args.QueryBoolean("isWin");
                BattleType battleType = BattleType.HomeGuard;
                DData team = player.GetBattleTeam(battleType);
                // No registered home guard battle, for example a second end request after
                // RemoveBattle, gives Battle_NotMatch.
                if (team == null)
                    return ResponseUtil.CommonError(ErrCode.Battle_NotMatch);
                bool isEndless = team.QueryBoolean("isEndless");
                if (isEndless && isWin)
                {
                    // lv, isEndless and enemyLevel are copied from the stored team into args so
                    // that QueryBattleAuto receives them.
                    args.Add("lv", team.QueryInt("lv"));
                    args.Add("isEndless", true);
                    args.Add("enemyLevel", team.QueryInt("enemyLevel"));
                    DData result1 = await BattleHelper.QueryBattleAuto(battleType, player, args, BattleCheckKind.Default);
                    // A null result counts as passing. A failing result returns before
                    // RemoveBattle, so the battle stays registered.
                    if (result1 != null && !ErrType.IsSuccess(result1))
                        return result1;
                }

                player.RemoveBattle(battleType);

                var response = new DData();
                if (isWin)
                {
                    if (!isEndless)
                    {
                        // This is read before Level is incremented, so it is the config of the
                        // level just beaten. A null here errors after the battle has already been
                        // removed.
                        HomeGuardLevelConfig currentConfig = HomeGuardLevelConfigCategory.Instance.Get(player.HomeGuardInfo.Level + 1);
                        if (currentConfig == null)
                        {
                            return ResponseUtil.CommonError();
                        }

                        player.HomeGuardInfo.Level += 1;

                        player.GiveBonus(currentConfig.GetBonusInfos(), ResourceFlowType.HomeGuard);
                        // ExportBonus gathers the bonuses granted through GiveBonus so they can be
                        // sent back under "bonus".
                        var bonuses = player.Role.ExportBonus();

                        response.Set(CommandArgType.bonus, bonuses);

                        if (currentConfig.AddUnit != null && currentConfig.AddUnit.Length > 0)
                        {
                            foreach (var unitId in currentConfig.AddUnit)
                            {
                                long newUnitId = 0;
                                // newUnitId is filled through ref, and the created unit is then
                                // fetched by that iid.
                                player.AddSpecialUnit(ref newUnitId, unitId, ResourceFlowType.HomeGuard, 7, 1, 3);
                                var addUnit = player.GetUnit(newUnitId);
                                if (addUnit != null && addUnit.Type == (int)UnitType.Trap)
                                {
                                    // 陷阱卡初始强化等级固定为1级，强化过程和普通卡牌一致
                                    addUnit.Level = 1;
                                }
                            }
                        }
                    }
                    else
                    {
                        // EndlessLevel is raised before the rank insert, so the rank records the
                        // newly reached endless level.
                        player.HomeGuardInfo.EndlessLevel += 1;
                        player.GiveBonus(CommonConfig.HomeGuardEndlessWinReward[0],
                            CommonConfig.HomeGuardEndlessWinReward[1], ResourceFlowType.HomeGuard);
                        var bonuses = player.Role.ExportBonus();
                        response.Set(CommandArgType.bonus, bonuses);
                        await Api.Rank.TryInsertAsync(RankType.Shopgurad, player.Guid, player.HomeGuardInfo.EndlessLevel, 0, 0);
                    }
                }
                else
                {
                    // Only a loss uses up an attempt, and a win leaves BattleNum unchanged.
                    player.HomeGuardInfo.BattleNum -= 1;
                }
                response.Set(CommandArgType.isWin, isWin);
                return response;
            }
        }

        // 选择辅助效果
        public class CMD_HOME_GUARD_SELECT_ASSIST : RoleCommand
        {
            public override ushort GetMsgID() { return 8302; }
            /// <summary>
            /// Applies the i-th offered assist. Values up to 1000 are treated as equip config ids,
            /// and larger values as unit iids found in UnitLevel. Each success raises AssistLevel
            /// by 1.
            /// </summary>
            public override async ETTask<DData> ProcessCommand(Player player, DData args)
            {
                int i = args.QueryInt(CommandArgType.i);
                var list = player.HomeGuardInfo.GetAssists();
                // Only the upper bound of i is checked here.
                if (i >= list.Count)
                    return ResponseUtil.CommonError(ErrCode.Data_Error);

                long iid = list[i];
                if (iid <= 1000)
                {
                    HomeGuardEquipConfig config = HomeGuardEquipConfigCategory.Instance.Get((int)iid);
                    if (config != null)
                    {
                        if (config.IsBaseEquip)
                        {
                            // A base equip is appended under key Count + 1 while there are fewer
                            // than 6. Example: with 2 entries the new one goes to "3". At 6
                            // entries the request ends in Data_Error.
                            if (player.HomeGuardInfo.Equip.Count < 6)
                            {
                                player.HomeGuardInfo.Equip.Add($"{player.HomeGuardInfo.Equip.Count + 1}", new DData("id", iid));
                                player.HomeGuardInfo.Equip = player.HomeGuardInfo.Equip;
                                player.HomeGuardInfo.AssistLevel += 1;
                                return ResponseUtil.Success;
                            }
                        }
                        else
                        {
                            // A non-base equip replaces the id of the first entry whose id equals
                            // its Parent. If no entry matches, the request ends in Data_Error.
                            foreach (var kv in player.HomeGuardInfo.Equip)
                            {
                                if (((DData)kv.Value).QueryInt("id") == config.Parent)
                                {
                                    ((DData)kv.Value).Set("id", iid);
                                    player.HomeGuardInfo.Equip = player.HomeGuardInfo.Equip;
                                    player.HomeGuardInfo.AssistLevel += 1;
                                    return ResponseUtil.Success;
                                }
                            }
                        }
                    }
                }
                else
                {
                    foreach (var kv in player.HomeGuardInfo.UnitLevel)
                    {
                        // UnitLevel keys are iid strings written at battle start, so they parse
                        // back to the iid for the comparison.
                        long key = long.Parse(kv.Key);
                        int val = ((DData)kv.Value).QueryInt("lv");
                        // Unit levels cap at 5. Example: lv 4 becomes 5, while a unit already at
                        // lv 5 is rejected with Data_Error.
                        if (key == iid && val < 5)
                        {
                            ((DData)kv.Value).Set("lv", val + 1);
                            player.HomeGuardInfo.UnitLevel = player.HomeGuardInfo.UnitLevel;
                            player.HomeGuardInfo.AssistLevel += 1;
                            return ResponseUtil.Success;
                        }
                    }
                }

                return ResponseUtil.CommonError(ErrCode.Data_Error);
            }
        }

        // 领取闯关奖励
        public class CMD_HOME_GUARD_PROGRESS_REWARD : RoleCommand
        {
            public override ushort GetMsgID() { return 8305; }
            /// <summary>
            /// Grants each reward index of group c that CanClaimRewards allows. Each grant gives
            /// HomeGuardReward[i] diamonds and marks the index claimed, so repeating the request
            /// grants nothing more. It returns Success even when nothing was claimable.
            /// </summary>
            public override async ETTask<DData> ProcessCommand(Player player, DData args)
            {
                int c = args.QueryInt("c");

                for (int i = 0; i < CommonConfig.HomeGuardReward.Length; i++)
                {
                    if (player.HomeGuardInfo.CanClaimRewards(c, i))
                    {
                        player.GiveBonus(ItemConfig.Diamond, CommonConfig.HomeGuardReward[i], ResourceFlowType.HomeGuard);
                        player.HomeGuardInfo.SetReward(c, i, true);
                    }
                }
                return ResponseUtil.Success;
            }
        }

        // 领取无尽之旅钻石奖励
        public class CMD_HOME_GUARD_PROGRESS_REWARD_END : RoleCommand
        {
            public override ushort GetMsgID() { return 8306; }
            /// <summary>
            /// The round comes from HomeGuardInfo, not from args. Each of the 3 indices that can be
            /// claimed gives 5 diamonds and raises the EndlessReward counter. It returns Success
            /// even when nothing was granted.
            /// </summary>
            public override async ETTask<DData> ProcessCommand(Player player, DData args)
            {
                int c = player.HomeGuardInfo.GetEndlessRewardRound();

                for (int i = 0; i < 3; i++)
                {
                    if (player.HomeGuardInfo.CanClaimEndlessRewards(c, i))
                    {
                        player.GiveBonus(ItemConfig.Diamond, 5, ResourceFlowType.HomeGuard);
                        player.HomeGuardInfo.EndlessReward += 1;
                    }
                }
                return ResponseUtil.Success;
            }
        }
    }

}
