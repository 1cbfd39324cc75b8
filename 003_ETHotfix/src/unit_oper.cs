/*
 * Runs admin debug commands against one player, picking the operation from the "type" query value.
 * Some branches are inline: the draw tests, awakening, and the draw counters and records. The rest
 * go to private helpers that read their own arguments. Those helpers may pass work to public
 * static helpers that other code can also call (SetUnityQuality, SetCastleLevel, SetUnitLevel,
 * GainAllUnit). Changes are written straight onto the player, its Role and its unit container.
 * Many branches end by queuing AddExtraMessage or refreshing resonance so derived state follows
 * the edit.
 */
using ETModel;
using System;

namespace ETHotfix
{
    public class unit_oper : IGMCommand
    {
        /// <summary>
        /// Runs at most one branch, then returns the same success response. A missing or unknown
        /// type, or a unit id that finds no unit, therefore still reports success, so the caller
        /// cannot tell whether anything changed.
        /// </summary>
        public override async ETTask<DData> Handle(Player player, DData args)
        {
            // With no "type" given this is the string default (null), and a switch on a null
            // string matches no case label, so control falls to default and nothing happens.
            string _type = args.QueryString("type", default);

            switch (_type)
            {
                //单位清除
                case "clear_unit":
                    ClearUnit(player);
                    break;
                //部件清除
                case "clear_part":
                    ClearPart(player);
                    break;
                //单位精英
                case "unit_exp":
                    UnitExp(player);
                    break;
                //全解锁
                case "unit_gain":
                    GainAllUnit(player);
                    break;
                //堡垒升级
                case "castle_lv":
                    SetCastleLevel(player, args);
                    break;
                //单位升级
                case "unit_lv":
                    SetUnitLevel(player, args);
                    break;
                //单位晋升
                case "set_unit_quality":
                    SetUnitQuality(player, args);
                    break;
                //设置单位圣器
                case "unit_holy_item_lv":
                    SetUnitHolyItemLevel(player, args);
                    break;
                //共鸣等级
                case "resonate_lv":
                    SetResonateLevel(player, args);
                    break;
                case "resonate_step":
                    SetResonateLevelStep(player, args);
                    break;
                //以下都是转盘抽奖
                case "draw_none":
                    // This declares times for the whole switch block, since C# case sections share
                    // one scope. The later draw cases only assign it, so moving or removing this
                    // declaration breaks them. Only this case reads "isaccu".
                    int times = args.QueryInt("times", 0);
                    bool useaccu = args.QueryBoolean("isaccu", false);

                    // Zero, negative or missing counts become a single draw, e.g. times=-3 runs 1
                    // draw.
                    if (times <= 0)
                    {
                        times = 1;
                    }

                    DrawHelper.Instance.Debug_Draw(times, DrawType.None, UnitRace.None, useaccu);
                    break;
                case "draw_normal":

                    times = args.QueryInt("times", 0);
                    if (times <= 0)
                    {
                        times = 1;
                    }
                    DrawHelper.Instance.Debug_DrawNormal(times);
                    break;
                case "draw_score":
                    times = args.QueryInt("times", 0);
                    if (times <= 0)
                    {
                        times = 1;
                    }

                    DrawHelper.Instance.Debug_DrawScore(times);
                    break;
                case "draw_friend":
                    times = args.QueryInt("times", 0);

                    if (times <= 0)
                    {
                        times = 1;
                    }

                    DrawHelper.Instance.Debug_DrawFriend(times);
                    break;
                case "draw_raceaccu":

                    times = args.QueryInt("times", 0);
                    // When race is missing or not positive, 2 is used, e.g. race=0 casts
                    // (UnitRace)2.
                    int _race = args.QueryInt("race", 0); //天人种族

                    if (times <= 0)
                    {
                        times = 1;
                    }
                    if (_race <= 0)
                    {
                        _race = 2;
                    }

                    DrawHelper.Instance.Debug_RaceDrawAccu(times, (UnitRace)_race);
                    break;

                case "usesoulstone":

                    times = args.QueryInt("times", 0);
                    _race = args.QueryInt("race", 0);
                    // The special flag selects which DrawHelper soul-stone debug call runs. times
                    // and race get the same defaulting as draw_raceaccu.
                    bool special = args.QueryBoolean("special", false);

                    if (times <= 0)
                    {
                        times = 1;
                    }

                    if (_race <= 0)
                    {
                        _race = 2;
                    }

                    if (special)
                    {
                        DrawHelper.Instance.Debug_SpecialSoulStone(times, (UnitRace)_race);
                    }
                    else
                    {
                        DrawHelper.Instance.Debug_SoulStone(times, (UnitRace)_race);
                    }
                    break;

                case "unit_awaken":
                    // lv defaults to 0 and is written to Awaken with no range check.
                    int level = args.QueryInt("lv", 0);
                    long iid = args.QueryLong("iid", 0);

                    var unit = player.GetUnit(iid);

                    // If no unit is found for iid, the case ends and success is still returned.
                    if (unit == null)
                    {
                        break;
                    }

                    unit.Awaken = level;
                    unit.RefreshAwaken();

                    // The linked unit is looked up through the unit's Domain, not the player. Its
                    // own Awaken value is left as is and only RefreshAwaken is rerun on it, so its
                    // derived state follows this unit's change.
                    if (unit.Linked > 0)
                    {
                        var linkedUnit = ((IRoleEntity)unit).Domain.GetUnit(unit.Linked);
                        if (linkedUnit != null)
                            linkedUnit.RefreshAwaken();
                    }
                    break;
                case "setdrawtimes":
                    // A missing count stores 0; any value, negative included, is written
                    // unchanged.
                    int _times = args.QueryInt("times", 0);
                    player.DrawInfo.TotalNormalTimes = _times;
                    break;
                case "setdrawtimes_normal":
                    _times = args.QueryInt("times", 0);
                    // Zero, which a missing "times" also gives, resets the counter to 20. Any
                    // other value, negative included, is stored as given. The two cases below
                    // follow the same pattern with 200 and 500.
                    if (_times == 0)
                    {
                        player.DrawInfo.GuardNormalTimes = 20;
                    }
                    else
                    {
                        player.DrawInfo.GuardNormalTimes = _times;
                    }
                    break;

                case "setdrawtimes_sss":
                    _times = args.QueryInt("times", 0);
                    if (_times == 0)
                    {
                        player.DrawInfo.OrangeSSSNormalTimes = 200;
                    }
                    else
                    {
                        player.DrawInfo.OrangeSSSNormalTimes = _times;
                    }
                    break;

                case "setdrawtimes_dimming":
                    _times = args.QueryInt("times", 0);
                    if (_times == 0)
                    {
                        player.DrawInfo.DimmingNormalTimes = 500;
                    }
                    else
                    {
                        player.DrawInfo.DimmingNormalTimes = _times;
                    }
                    break;

                case "reset_specialdraw":
                    // Sets all three "NoFree" draw records back to false.
                    _times = args.QueryInt("times", 0);
                    player.SetRecord(RoleRecordEnum.Draw_DimmingNoFree, false);
                    player.SetRecord(RoleRecordEnum.Draw_GuardNoFree, false);
                    player.SetRecord(RoleRecordEnum.Draw_SssNoFree, false);
                    break;

                default:
                    break;
            }

            return await ResponseUtil.SuccessTask();
        }

        /// <summary>
        /// Every equipped item (iid &gt; 0) is taken off each unit before its type is checked, so
        /// castles, turrets, armies and armors are also stripped even though they are never
        /// removed. Other units are removed only if they are outside the Main team and not in
        /// resonance.
        /// </summary>
        private void ClearUnit(Player player)
        {
            // Walks the keys by index and fetches each unit by key, so a key with no unit behind
            // it is skipped by the null check.
            var keys = player.UnitContainer.MutableKeys;

            for (int i = 0; i < keys.Count; i++)
            {
                var unit = player.UnitContainer.GetUnit(keys[i]);
                if (unit != null)
                {
                    var unitType = unit.Config().UnitType;
                    var equipIIDs = unit.GetEquipIIDs();
                    if (equipIIDs != null)
                    {
                        foreach (var equipIID in equipIIDs)
                        {
                            if (equipIID > 0)
                                player.TakeOffEquip(equipIID);
                        }
                    }
                    // continue inside a switch that sits inside the for loop moves on to the next
                    // key. These four types skip the removal check.
                    switch (unitType)
                    {
                        case UnitType.Castle:
                        case UnitType.Turret:
                            continue;
                    }
                    switch (unitType)
                    {
                        case UnitType.Army:
                        case UnitType.Armor:
                            continue;
                    }
                    if (!player.Role.GetTeam(TeamType.Main).HasUnit(unit.IID) && !player.ResonanceInfo.UnitInResonance(unit.IID))
                    {
                        player.RemoveUnit(unit.IID, "GM");
                    }
                }
            }

            // After removals, the team is rebuilt if it became empty and the resonance level is
            // recomputed with true.
            player.Role.TeamUpWhenEmpty();
            player.Role.RefreshResonateLevel(true);
        }

        /// <summary>
        /// Removes turret, army and armor units that are outside the Main team. Unlike ClearUnit,
        /// it does not unequip and does not check resonance.
        /// </summary>
        private void ClearPart(Player player)
        {
            foreach (UnitEns unit in player.UnitContainer.Values)
            {
                var _type = unit.Config().UnitType;
                if (_type == UnitType.Turret || _type == UnitType.Army || _type == UnitType.Armor)
                {
                    if (!player.Role.GetTeam(TeamType.Main).HasUnit(unit.IID))
                    {
                        player.RemoveUnit(unit.IID, "GM");
                    }
                }
            }
        }

        private void UnitExp(Player role)
        {
            // Mathf.Pow returns the float 1e8, which converts exactly to 100000000.
            role.Role.Profile.UnitExp += (int)UnityEngine.Mathf.Pow(10, 8);

            //刷新升阶材料
            role.AddExtraMessage(45);
        }

        /// <summary>
        /// quality 0 means the unit's MaxQuality, a negative value means 0, and anything else is
        /// passed through, e.g. 3 stays 3. A positive iid edits one unit and also updates draw
        /// records and guide unlocks. Otherwise every unit goes through SetUnityQuality.
        /// </summary>
        private void SetUnitQuality(Player player, DData args)
        {
            int quality = args.QueryInt("quality", 0);
            long iid = args.QueryLong("iid", 0);

            //品质并不等于等级，需要按单位配置表里的数据配置
            //0为最大品质(方便提交配置)
            if (iid > 0)
            {
                var unit = player.GetUnit(iid);

                if (unit == null)
                {
                    return;
                }

                if (quality == 0)
                {
                    quality = (int)unit.MaxQuality();
                }
                else if (quality < 0)
                {
                    quality = 0;
                }

                // The Draw_Guard and Draw_Sss records below are compared against unit.Quality as
                // it stands after this call.
                player.Role.SetUnitQuality(unit, quality, false);

                var config = unit.Config();
                // A record is only raised, never lowered: it is rewritten only when the stored
                // value IsQualitySmaller than the new quality. RefreshLevelLimit runs only in that
                // case.
                if (config.UnitType == UnitType.Guard)
                {
                    if (player.GetRecord(RoleRecordEnum.Draw_Guard, unit.UnitId).IsQualitySmaller(unit.Quality))
                    {
                        player.SetRecord(RoleRecordEnum.Draw_Guard, unit.UnitId, unit.Quality);
                        player.Role.ResonanceInfo.RefreshLevelLimit();
                    }
                }
                else if (config.UnitType == UnitType.Charger)
                {
                    if (player.GetRecord(RoleRecordEnum.Draw_Sss, unit.UnitId).IsQualitySmaller(unit.Quality))
                    {
                        player.SetRecord(RoleRecordEnum.Draw_Sss, unit.UnitId, unit.Quality);
                        player.Role.ResonanceInfo.RefreshLevelLimit();
                    }
                }

                // The linked unit's record is given this unit's quality, not the linked unit's
                // own. A Linked id that finds no unit skips the block.
                var linkedUnit = player.GetUnit(unit.Linked);
                if (linkedUnit != null)
                {
                    UnitType _type = linkedUnit.Config().UnitType;
                    if (_type == UnitType.Guard)
                    {
                        if (player.GetRecord(RoleRecordEnum.Draw_Guard, linkedUnit.UnitId).IsQualitySmaller(unit.Quality))
                        {
                            player.SetRecord(RoleRecordEnum.Draw_Guard, linkedUnit.UnitId, unit.Quality);
                            player.Role.ResonanceInfo.RefreshLevelLimit();
                        }
                    }
                    else if (_type == UnitType.Charger)
                    {
                        if (player.GetRecord(RoleRecordEnum.Draw_Sss, linkedUnit.UnitId).IsQualitySmaller(unit.Quality))
                        {
                            player.SetRecord(RoleRecordEnum.Draw_Sss, linkedUnit.UnitId, unit.Quality);
                            player.Role.ResonanceInfo.RefreshLevelLimit();
                        }
                    }
                }

                // When the unit reaches max quality and its race is Demigod or Darkin, the fusion
                // entry guide is unlocked. Coroutine() starts the unlock without awaiting it, so
                // Handle can return before it finishes.
                if (unit.IsMaxQuality())
                {
                    if (unit.Config().UnitRace == UnitRace.Demigod || unit.Config().UnitRace == UnitRace.Darkin)
                    {
                        if (!player.IsUnlock(GuideEnum.G_FusionEntry))
                        {
                            player.DoUnlock(GuideEnum.G_FusionEntry).Coroutine();
                        }
                    }
                }

                //解锁混沌核心神殿
                if (!player.IsUnlock(GuideEnum.G_ShenDian_Part_1) && unit.Quality.IsQualityGreaterOrEqual(5))
                {
                    player.DoUnlock(GuideEnum.G_ShenDian_Part_1).Coroutine();
                }
            }
            else
            {
                // The all-units path does less: SetUnityQuality touches only heroes, and it
                // neither updates the linked-unit records nor triggers guide unlocks.
                foreach (UnitEns unit in player.Role.UnitContainer.Values)
                {
                    SetUnityQuality(player, unit, quality);
                }
            }
        }

        /// <summary>
        /// quality is a value parameter, so when the caller loops with 0, each unit resolves 0 to
        /// its own MaxQuality and nothing carries over to the next unit. Non-hero units are left
        /// untouched.
        /// </summary>
        public static void SetUnityQuality(Player player, UnitEns unit, int quality)
        {
            if (unit.Config().IsHero)
            {
                if (quality == 0)
                {
                    quality = (int)unit.MaxQuality();
                }
                else if (quality < 0)
                {
                    quality = 0;
                }

                player.Role.SetUnitQuality(unit, quality, false);

                if (unit.Config().UnitType == UnitType.Guard)
                {
                    if (player.GetRecord(RoleRecordEnum.Draw_Guard, unit.UnitId).IsQualitySmaller(unit.Quality))
                    {
                        player.SetRecord(RoleRecordEnum.Draw_Guard, unit.UnitId, unit.Quality);
                        player.Role.ResonanceInfo.RefreshLevelLimit();
                    }
                }
                else if (unit.Config().UnitType == UnitType.Charger)
                {
                    if (player.GetRecord(RoleRecordEnum.Draw_Sss, unit.UnitId).IsQualitySmaller(unit.Quality))
                    {
                        player.SetRecord(RoleRecordEnum.Draw_Sss, unit.UnitId, unit.Quality);
                        player.Role.ResonanceInfo.RefreshLevelLimit();
                    }
                }
            }
        }

        //admin添加所有单位
        public static void GainAllUnit(Player player)
        {
            // Skips configs whose race casts to more than 7, disabled configs and summons. The
            // switch then grants one of each allowed unit. Types not listed, such as Castle, reach
            // the end of the switch and are never granted.
            foreach (var unitId in UnitConfigCategory.Instance.Keys)
            {
                var config = UnitConfigCategory.Instance.Get(unitId);
                if ((int)config.UnitRace > 7 || config.Disable || config.IsSummon)
                {
                    continue;
                }
                switch (config.UnitType)
                {
                    case UnitType.Guard:
                    case UnitType.Charger:
                    case UnitType.Amplifier:
                        // Guard, Charger and Amplifier configs are granted if they are heroes or
                        // their Id is above 90001, e.g. a non-hero with Id 90001 is skipped and
                        // 90002 is granted.
                        if (!config.IsHero && config.Id <= 90001)
                        {
                            continue;
                        }
                        player.GiveBonus(unitId, 1, "GM");
                        continue;
                    case UnitType.Army:
                        // The listed army Ids are excluded; every other army config is granted.
                        if (config.Id == 91001 || config.Id == 91004 || config.Id == 91007 || config.Id == 91011 || config.Id == 91011)
                        {
                            continue;
                        }
                        player.GiveBonus(unitId, 1, "GM");
                        continue;
                    case UnitType.Armor:
                        if (config.Id == 93003)
                        {
                            continue;
                        }
                        player.GiveBonus(unitId, 1, "GM");
                        continue;
                    case UnitType.Turret:
                        // Every turret is granted except the three listed Ids.
                        if (config.Id != 92005 && config.Id != 92008 && config.Id != 92009)
                        {
                            player.GiveBonus(unitId, 1, "GM");
                        }
                        continue;
                }
            }

            // The part addition attributes are refreshed once after all grants rather than once
            // per unit.
            player.Role.CultivateData.RefreshPartAddtionAttr();

            //刷新升阶材料
            player.AddExtraMessage(11, 26L);
        }

        private void SetCastleLevel(Player player, DData args)
        {
            int level = args.QueryInt("lv", 0);
            bool isexp = args.QueryBoolean("exp", false);

            SetCastleLevel(player, level, isexp);
        }

        /// <summary>
        /// Applies to every unit of type Castle in the container. In exp mode, "level" is used as
        /// an exp amount and Level is unchanged. Otherwise Level is set directly, and the rewards
        /// for each level crossed are granted.
        /// </summary>
        public static void SetCastleLevel(Player player, int level, bool isExp = false)
        {
            foreach (UnitEns castle in player.Role.UnitContainer.Values)
            {
                if (castle.Config().UnitType == UnitType.Castle)
                {
                    int oldLevel = castle.Level;
                    if (isExp)
                    {
                        // Exp is capped one below NextExp. For example, with NextExp 500, lv 0 or
                        // lv 900 gives 499 and lv 100 gives 100.
                        if (level == 0)
                        {
                            castle.Exp = player.NextExp - 1;
                        }
                        else
                        {
                            castle.Exp = UnityEngine.Mathf.Min(player.NextExp - 1, level);
                        }
                    }
                    else
                    {
                        // Grants the piston config rewards for each level from current+1 up to the
                        // target. For example, going from 3 to 5 reads configs 4 and 5. If the
                        // target is at or below the current level, nothing is granted, yet Level
                        // is still set to the target, which can lower it. A level with no config
                        // is skipped.
                        for (int lv = castle.Level; lv < level; lv++)
                        {
                            var pistonConfig = EnginePistonConfigCategory.Instance.Get(lv + 1);
                            if (pistonConfig != null)
                            {
                                if (pistonConfig.Piston > 0)
                                {
                                    player.GiveBonus(1052, pistonConfig.Piston, "堡垒升级", 1);
                                }

                                if (pistonConfig.Diamond > 0)
                                {
                                    player.GiveBonus(1002, pistonConfig.Diamond, "堡垒升级", 1);
                                }
                            }
                        }
                        castle.Level = level;
                        castle.Exp = 0;

                        //身份等级
                        player.Figure.Level = level;

                        // RefreshNextExp runs after the new Level, Exp and Figure.Level are
                        // written. AfterLevelUp receives the level captured before the change.
                        player.RefreshNextExp();
                        player.AfterLevelUp(oldLevel);

                        player.Role.UpdateTaskAppendBonus(TaskServerParamsJudgeType.CastleLvTarget, level);
                    }

                    // Both modes send these messages and recompute the global slot unlock count
                    // from castle.Level. In exp mode that level is unchanged.
                    player.AddExtraMessage(31, castle.IID);
                    player.AddExtraMessage(30, castle.IID);

                    //刷新全局插槽解锁
                    player.SetGlobalAttrRecord(GlobalAttrRequire.UnclokSite, UnitSlotConfigCategory.Instance.GetUnlockCount(castle.Level, player));
                }
            }
        }

        private void SetUnitLevel(Player player, DData args)
        {
            int level = args.QueryInt("lv", 0);
            long iid = args.QueryLong("iid", 0);

            if (iid > 0)
            {
                var unit = player.GetUnit(iid);

                if (unit == null)
                {
                    return;
                }

                // A unit for which CheckUnit is true is left unchanged, matching the skip in the
                // all-units loop below.
                if (player.ResonanceInfo.CheckUnit(iid))
                {
                    return;
                }

                SetUnitLevel(player, unit, level);
            }
            else
            {
                foreach (UnitEns unit in player.Role.UnitContainer.Values)
                {
                    // Checks each unit's own iid and skips units taking part in resonance.
                    if (player.ResonanceInfo.CheckUnit(unit.IID))
                    {
                        continue;
                    }

                    SetUnitLevel(player, unit, level);
                }
            }
        }

        /// <summary>
        /// Castles are ignored. Guard and Charger units are capped by their quality's max level in
        /// the quality config; every other type is capped at the player's castle level.
        /// </summary>
        public static void SetUnitLevel(Player player, UnitEns unit, int level)
        {
            if (unit.Config().UnitType == UnitType.Castle)
            {
                return;
            }

            //最大等级
            int maxlevel = 0;
            var unitType = unit.Config().UnitType;
            if (unitType == UnitType.Guard || unitType == UnitType.Charger)
            {
                maxlevel = UnitQualityConfigCategory.Instance.GetMaxLevelByQuality(unit.UnitId, unit.Quality);
            }
            else
            {
                maxlevel = player.Castle.Level;
            }

            // lv 0 means the cap. For example, an army unit with castle level 30 gets 30 for lv 0
            // or lv 50, and 12 for lv 12.
            if (level == 0)
            {
                level = maxlevel;
            }

            unit.Level = Math.Min(maxlevel, level);

            // RefreshGrow runs after Level is written so derived growth follows the new level.
            unit.RefreshGrow();

            //同步英雄养成等级(反哺使用，不可删除)
            if (unit.IsHero())
            {
                // Heroes also store their level per UnitId and pass it to SetMaxRecord under
                // UnitLevelMax.
                player.SetRecord(RoleRecordEnum.UnitLevel, unit.UnitId, unit.Level);
                player.SetMaxRecord(RoleRecordEnum.UnitLevelMax, unit.Level);
            }

            // Only units above Orange quality trigger a resonance level recompute.
            if (unit.Quality.IsQualityGreater(Quality.Orange))
            {
                player.Role.RefreshResonateLevel(true);
            }

            //刷新身份
            player.AddExtraMessage(30, unit.IID);
        }

        //一键设置单位圣器
        private void SetUnitHolyItemLevel(Player player, DData args)
        {
            // A positive iid targets one unit and stops silently if it is missing. Otherwise every
            // unit in the container is processed.
            int level = args.QueryInt("lv", 0);
            long iid = args.QueryLong("iid", 0);

            if (iid > 0)
            {
                var unit = player.GetUnit(iid);
                if (unit == null)
                {
                    return;
                }

                DoSetHolyItemLevelTask(player, unit, level);
            }
            else
            {
                foreach (UnitEns unit in player.Role.UnitContainer.Values)
                {
                    DoSetHolyItemLevelTask(player, unit, level);
                }
            }
        }

        /// <summary>
        /// Castles and units whose max holy item level is 0 are skipped. Larger levels are clamped,
        /// and a negative level removes the entry keyed by UnitId as a string. For example, with
        /// max 10, lv 15 sets 10 and lv -1 removes it.
        /// </summary>
        private void DoSetHolyItemLevelTask(Player player, UnitEns unit, int level)
        {
            if (unit.Config().UnitType == UnitType.Castle)
            {
                return;
            }

            //如果没有该圣器，返回
            int maxLevel = HolyItemConfigCategory.Instance.GetHolyItemMaxLevelForUnit(unit.UnitId);
            if (maxLevel == 0)
            {
                return;
            }

            //等级不能超过最大等级
            if (level > maxLevel)
            {
                level = maxLevel;
            }

            //小于0表示没有这个圣器，删除掉
            if (level < 0)
            {
                player.Role.HolyItems.Remove(unit.UnitId.ToString());
            }
            else
            {
                player.Role.HolyItems.SetHolyItemLevel(unit.UnitId, level);
            }

            // Message 69 carries the UnitId, not the instance IID, unlike the unit-level messages.
            player.AddExtraMessage(69, unit.UnitId);
        }

        private void SetResonateLevel(Player player, DData args)
        {
            //就相当于零氪玩家无限钻
            int lv = args.QueryInt("lv", 0);
            // lv and step both default to 0 and are passed to SetResonateMaxLevel without checks.
            int step = args.QueryInt("step", 0);
            player.Role.SetResonateMaxLevel(lv, step);
        }

        private void SetResonateLevelStep(Player player, DData args)
        {
            //就相当于零氪玩家无限钻
            int lv = args.QueryInt("lv", 0);
            // Reads the same two arguments and makes the same call as SetResonateLevel.
            int step = args.QueryInt("step", 0);
            player.Role.SetResonateMaxLevel(lv, step);
        }
    }
}
