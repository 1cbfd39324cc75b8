/*
 * Server handlers for role commands, each bound to a numeric message id by GetMsgID, take a player
 * or role plus a DData argument bag and return a DData reply: either a shared success or error
 * response, or a bag holding bonus, seed or win data. The throne handlers validate through the
 * ThroneHelper singleton before touching state. They then spend items or diamonds, grant bonuses,
 * change throne fields such as Level, Inject and Injected, and refresh derived attributes. The
 * title handlers grant task and level-up rewards from config data. The Tohno handlers open a
 * battle with a generated seed, match that seed on jump, verify the reported result, merge star
 * bits, pay unclaimed star rewards and run paid wipeouts.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Turns pieces into one throne; the piece cost is looked up from the throne's quality after
    /// ThroneHelper accepts the request.
    /// </summary>
    public class CMD_THRONE_COMPOSE : RoleCommand
    {

        public override ushort GetMsgID() => 1746;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var id = args.QueryInt("throne");
            // A non-null string from the check is an error key returned to the client unchanged,
            // and nothing is spent or granted in that case.
            var error = SingleComponent<ThroneHelper>.Instance.CheckThroneCompose(player, id);
            if (error != null) return ResponseUtil.CommonError(error);

            var config = ThroneConfigCategory.Instance.Get(id);
            // The piece count depends only on quality, so thrones of one quality cost the same
            // number of pieces.
            var num = ThroneStarConfigCategory.Instance.GetComposeNum(config.Quality);
            // Pieces are taken before the throne is added, and both calls pass the same reason
            // label for logging.
            player.CostItem(ItemHelper.GetPieceId(id), num, "契物合成");
            player.Role.AddThrone(id, 1, "契物合成");
            return await ResponseUtil.SuccessTask();
        }
    }

    /// <summary>
    /// Resets a throne to level 1 and refunds part of the gold and stone spent levelling it,
    /// charging a fixed diamond fee.
    /// </summary>
    public class CMD_THRONE_REBIRTH : RoleCommand
    {

        public override ushort GetMsgID() => 1747;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var id = args.QueryInt("throne");
            var error = SingleComponent<ThroneHelper>.Instance.CheckThroneRebirth(player, id);
            if (error != null) return ResponseUtil.CommonError(error);


            var ens = player.Thrones.Get(id);
            // Star and level are captured before the reset so the log call records the pre-rebirth
            // values.
            var star = ens.Star;
            var level = ens.Level;
            long costGold = 0;
            long costStone = 0;

            var quality = ens.Config().Quality;
            // Sums the cost of each level step from 1 up to Level-1. A level 4 throne adds the
            // configs for levels 1, 2 and 3, while a level 1 throne adds nothing and gets a zero
            // refund.
            for (int i = 1; i < ens.Level; i++)
            {
                var levelConfig = ThroneLevelConfigCategory.Instance.GetConfig(quality, i);
                costGold += levelConfig.CostGold;
                costStone += levelConfig.CostStone;
            }
            // Each summed cost is scaled by ThroneRebirthPec and converted through int_value; the
            // gold total goes to id 1001 and the stone total to id 1085.
            player.GiveBonus(1001, (costGold * CommonConfig.ThroneRebirthPec).int_value, "契物重生");
            player.GiveBonus(1085, (costStone * CommonConfig.ThroneRebirthPec).int_value, "契物重生");
            player.UseDiamond(500, "契物重生");

            // Only Level is reset and star is kept, then RefreshThroneAttr recomputes attributes
            // from the new level.
            ens.Level = 1;
            ens.RefreshThroneAttr();

            TA.LogThroneRebirth(ens, level, star);

            DData response = new DData();
            // The reply carries the role's exported bonus data, so the refund amounts reach the
            // client.
            response.Set("bonus", player.Role.ExportBonus());
            return response;
        }
    }


    /// <summary>
    /// Injects throne injectId into throne id. It first clears whatever the injected throne is worn
    /// by or linked to, then links the pair through Inject on the target and Injected on the
    /// source.
    /// </summary>
    public class CMD_THRONE_ENERGY : RoleCommand
    {

        public override ushort GetMsgID() => 1748;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var id = args.QueryInt("throne");
            var injectId = args.QueryInt("inject");
            var error = SingleComponent<ThroneHelper>.Instance.CheckThroneEnergy(player, id, injectId);
            if (error != null) return ResponseUtil.CommonError(error);

            var injectEns = player.Thrones.Get(injectId);
            // If the throne being injected is equipped, it is taken off every unit slot holding a
            // positive id, and each unit that still exists refreshes its throne stats.
            if (!injectEns.CheckEmpty())
            {
                for (int i = 0, size = injectEns.Units.Count; i < size; i++)
                {
                    if (injectEns.Units[i] <= 0) continue;
                    player.TakeOffThrone(injectId, injectEns.Units[i], false);
                    var unit = player.GetUnit(injectEns.Units[i]);
                    if (unit == null) continue;
                    unit.RefreshThrone();
                }

                injectEns.RefreshThroneAttr();
            }

            // If injectEns itself holds an injection from another throne, that source is released
            // and the switch-off is logged, so the injected throne keeps no injection of its own.
            if (injectEns.Inject > 0)
            {
                var sourceId = injectEns.Inject;
                player.Thrones.Get(sourceId).Injected = false;
                injectEns.Inject = 0;
                TA.LogThroneEnergyOff(injectEns, sourceId);
            }

            //先取消 注入契物
            if (injectEns.Injected) //若当前此契物 已大于注入状态     那么把     大于注入状态的契物取消
            {
                // If injectEns is already injected somewhere, GetInjectThrone finds the holder by
                // ClassId. The holder's Inject is cleared and its attributes are refreshed, so the
                // source ends up linked only to the new target.
                var injectSource = player.Thrones.GetInjectThrone(injectEns.ClassId);
                injectSource.Inject = 0;
                injectEns.Injected = false;
                injectSource.RefreshThroneAttr();
            }

            var throneEns = player.Thrones.Get(id);
            // The target's previous source, if any, is released before being replaced.
            if (throneEns.Inject > 0)
            {
                player.Thrones.Get(throneEns.Inject).Injected = false;
            }

            // Both ends of the link are set together. Inject on the target and Injected on the
            // source must agree for the later energy-off and re-injection steps.
            throneEns.Inject = injectId;
            injectEns.Injected = true;

            // Only the target's attributes are refreshed here.
            throneEns.RefreshThroneAttr();
            TA.LogThroneEnergy(throneEns);


            return await ResponseUtil.SuccessTask();
        }
    }


    /// <summary>
    /// Removes the injection link between the pair after CheckThroneTakeOffEnegy validates them.
    /// </summary>
    public class CMD_THRONE_ENERGYOFF : RoleCommand
    {

        public override ushort GetMsgID() => 1749;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var id = args.QueryInt("throne");
            var injectId = args.QueryInt("inject");
            var error = SingleComponent<ThroneHelper>.Instance.CheckThroneTakeOffEnegy(player, id, injectId);
            if (error != null) return ResponseUtil.CommonError(error);

            var injectEns = player.Thrones.Get(injectId);

            var throneEns = player.Thrones.Get(id);
            // Clears both ends of the link; only the target throne recomputes attributes, and the
            // log receives the former source id.
            throneEns.Inject = 0;
            injectEns.Injected = false;

            throneEns.RefreshThroneAttr();
            TA.LogThroneEnergyOff(throneEns, injectId);

            return await ResponseUtil.SuccessTask();
        }
    }


    /// <summary>
    /// Breaks throne pieces into another item, using an args bag that maps config id keys to piece
    /// counts.
    /// </summary>
    public class CMD_THRONE_DECOMPOSECHIP : RoleCommand
    {

        public override ushort GetMsgID() => 1740;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            // A null or empty bag is rejected with Throne_NotSelected before any key is parsed.
            if ((args?.Count ?? 0) <= 0) return ResponseUtil.CommonError("Throne_NotSelected");

            var configId = 0;
            foreach (var obj in args)
            {
                // Keys are parsed with Convert.ToInt32, so a non-numeric key throws
                // FormatException.
                configId = System.Convert.ToInt32(obj.Key);
                var num = args.QueryInt(obj.Key);
                // Entries with zero or negative counts, or asking for more pieces than CheckCost
                // allows, are skipped without failing the request, and entries already handled
                // stay applied.
                if (num <= 0) continue;

                var config = ThroneConfigCategory.Instance.Get(configId);
                var pieceId = ItemHelper.GetPieceId(config.Id);
                if (!player.Role.CheckCost(pieceId, num)) continue;

                player.CostItem(pieceId, num, "契物碎片分解");
                // The yield is DItemNum per piece, so DItemNum 5 with num 3 gives 15 of DItem.
                player.GiveBonus(config.DItem, config.DItemNum * num, "契物碎片分解");
            }
            return await ResponseUtil.SuccessTask();
        }
    }


    /// <summary>
    /// Raises a throne fetter by one level when the star total from GetFetterLevel meets the star
    /// requirement of the current level's config.
    /// </summary>
    public class CMD_THRONE_FETTERUPGRADE : RoleCommand
    {

        public override ushort GetMsgID() => 1750;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var fetterId = args.QueryInt("id");
            var nowId = player.Profile.GetThroneFetterLevel(fetterId);
            var star = ThroneFetterAttrConfigCategory.Instance.GetFetterLevel(player, fetterId);

            //检测
            var nowConfig = ThroneFetterAttrConfigCategory.Instance.GetConfig(fetterId, nowId);
            // A missing config for the current level is reported as Data_Error.
            if (nowConfig == null) return ResponseUtil.CommonError("Data_Error");
            // Level 0 means not yet active, so the same star shortfall returns the activation
            // error key instead of the upgrade one.
            if (star < nowConfig.Star) return ResponseUtil.CommonError(nowId == 0 ? "ArkLab_Shape_NoActive" : "ArkLab_Shape_NoUpgrade");

            //设置Level
            player.Profile.SetThroneFetterLevel(fetterId, nowId + 1);
            // After the new level is stored, cultivate data recomputes fetter bonuses and an extra
            // message with fixed arguments is queued.
            player.Role.CultivateData.RefreshThroneFetter();
            player.AddExtraMessage(11, 39L);
            return await ResponseUtil.SuccessTask();
        }
    }


    /// <summary>
    /// Claims title-level tasks. The requested id only selects a group, and every task in that
    /// group whose progress meets Cond and is unclaimed gets paid.
    /// </summary>
    public class CMD_TITLE_TASK : RoleCommand
    {

        public override ushort GetMsgID() => 9071;

        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            var taskId = args.QueryInt("id");
            // The request is rejected early when the requested task itself is already claimed,
            // even if other tasks in its group are not.
            if (role.Profile.CheckTitleTaskBonused(taskId))
                return ResponseUtil.CommonError("Activity_Bonused");

            var config = TitleLevelTaskConfigCategory.Instance.Get(taskId) as TitleLevelTaskConfig;
            var group = TitleLevelTaskConfigCategory.Instance.GetGroup(config.Group);
            foreach (var config1 in group.Configs)
            {
                var taskConfig = config1 as TitleLevelTaskConfig;
                var progress = role.GetTaskProg(taskConfig.TaskType, taskConfig.Args);
                // Each task is marked claimed before its bonus is given, and the claimed check
                // inside the loop keeps any task from paying twice.
                if (progress >= taskConfig.Cond && !role.Profile.CheckTitleTaskBonused(config1.Id))
                {
                    role.Profile.SetTitleTaskBonused(config1.Id, true);
                    role.GiveBonus(config1.GetBonusInfos(), "头衔任务");
                }
            }

            // The reply is the shared Success with no bonus data attached.
            return ResponseUtil.Success;
        }
    }

    /// <summary>
    /// Promotes the title level once HasPromotion confirms the required tasks are done.
    /// </summary>
    public class CMD_TITLE_BONUS : RoleCommand
    {

        public override ushort GetMsgID() => 9070;

        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            var hasPromotion = TitleLevelTaskConfigCategory.HasPromotion(role.Player);
            if (!hasPromotion) return ResponseUtil.CommonError("Title_Task_NoFinish");

            // The config is read for the current level before the increment, so rewards, unlock
            // and slot all come from the level being left.
            var titleLevelConfig = TitleLevelConfigCategory.Instance.Get(role.Figure.TitleLevel);

            role.GiveBonus(titleLevelConfig.GetBonusInfos(), "头衔升级", 1);

            role.Figure.TitleLevel++;

            if (titleLevelConfig.Unlock > 0)
            {
                role.DoUnlock(titleLevelConfig.Unlock);
            }
            // A slot is unlocked only when AnimId is non-zero and not yet unlocked, after which
            // the profile rechecks slot unlocks.
            if (titleLevelConfig.AnimId != 0 &&
                !role.Profile.IsSlotUnlock(titleLevelConfig.AnimId))
            {
                role.SetSlotUnlock(UnitSlotConfigCategory.Instance.Get(titleLevelConfig.AnimId), true);
                role.Profile.CheckSlotUnlock();
            }
            role.CultivateData.RefreshTitleLevelAttr();
            role.AddExtraMessage(11, 45);

            DData response = role.ExportBonus();
            DData result = new DData();
            result.Set("bonus",response);
            return result;
        }
    }

    /// <summary>
    /// Starts a Tohno battle for an unlocked level and returns a fresh seed that later jump
    /// requests must echo back.
    /// </summary>
    public class CMD_TOHNO_BATTLE : RoleCommand
    {

        public override ushort GetMsgID() => 6950;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var id = args.QueryInt("id");
            var config = TohnoLevelConfigCategory.Instance.Get(id);
            if (config == null) return ResponseUtil.CommonError("Battle_NotMatch");
            if (!TohnoLevelConfigCategory.Instance.IsUnlock(player, config)) return ResponseUtil.CommonError("Battle_NotMatch");
            var battleType = BattleType.Tohno;
            // Requests are refused once the daily TohnoBattleCount reaches 10;
            // CMD_TOHNO_BATTLE_OVER raises that counter on losses and failed queries.
            if (player.Daily.TohnoBattleCount >= 10)
            {
                return ResponseUtil.CommonError("");
            }

            // The seed is registered through AddBattle under BattleType.Tohno so GetBattleSeed can
            // compare it later.
            long seed = IdGenerater.GenerateId();
            player.AddBattle(battleType, seed, CommonConfig.TeamNum);
            return new DData("seed", seed);
        }
    }

    /// <summary>
    /// Runs a jumped battle once unlock 111 is held and the echoed seed matches the stored one.
    /// </summary>
    public class CMD_TOHNO_BATTLE_JUMP : RoleCommand
    {

        public override ushort GetMsgID() => 6954;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            if (!player.IsUnlock(111))
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            var id = args.QueryInt("id");
            var config = TohnoLevelConfigCategory.Instance.Get(id);
            if (config == null) return ResponseUtil.CommonError("Battle_NotMatch");

            var seed = args.QueryLong("seed");
            var battleType = BattleType.Tohno;
            if (seed != player.GetBattleSeed(battleType))
            {
                return ResponseUtil.CommonError("Battle_NotMatch");
            }

            DData response = new DData();
            // StartJumpBattle fills response, and a non-null return is an error DData passed
            // straight back.
            var error = await BattleHelper.StartJumpBattle(battleType, player, args, response);
            if (error != null) return error;
            return response;
        }
    }

    /// <summary>
    /// Finishes a Tohno battle: it validates the level, checks the claimed result, merges star
    /// bits, pays newly earned star rewards and logs the outcome.
    /// </summary>
    public class CMD_TOHNO_BATTLE_OVER : RoleCommand
    {

        public override ushort GetMsgID() => 6951;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var isWin = args.QueryBoolean("isWin");
            var id = args.QueryInt("id");
            // B is a bit mask of star conditions met in this battle, with the low three bits read.
            var ex = args.QueryInt("B");
            var battleConfig = TohnoLevelConfigCategory.Instance.Get(id);
            var battleType = BattleType.Tohno;
            if (battleConfig == null)
            {
                return player.CommonError(battleType, "Data_Error");
            }

            if (!TohnoLevelConfigCategory.Instance.IsUnlock(player, battleConfig))
            {
                return player.CommonError(battleType, "Battle_NotMatch");
            }

            // Jump battles reuse the stored battle data; otherwise the result comes from
            // QueryBattleAuto, with subId added to args first.
            DData dData = args.QueryBoolean("isJump") ? player.GetBattleDb(battleType) : null;
            if (dData == null)
            {
                args.SetInt("subId",battleConfig.SubId);
                var error = await BattleHelper.QueryBattleAuto(battleType, player, args);
                // An unsuccessful query still counts toward the daily limit before its error is
                // returned.
                if (error != null && !error.IsSuccess())
                {
                    player.Daily.TohnoBattleCount += 1;
                    return player.CommonError(battleType, error);
                }
                dData = error;
            }

            if (dData != null)
            {
                //战斗验证胜负
                if (dData.QueryBoolean("iswin") != isWin)
                {
                    return player.CommonError(battleType, "Battle_NotMatch");
                }
            }

            // The battle record is removed only after verification passes.
            player.RemoveBattle(battleType);
            DData response = new DData();
            var star = player.TohnoInfo.GetTohnoStarByLevel(battleConfig.Chapter, battleConfig.SubId);
            var bit = player.TohnoInfo.GetStatBitByChapter(battleConfig.Chapter, battleConfig.SubId);
            int newStar = 0;
            int newBit = 0;
            // newBit ORs the stored bits with B for the three stars, and newStar counts the set
            // bits. For example, stored 0b001 with B 0b110 gives 0b111 and 3 stars.
            for (int i = 0; i < 3; i++)
            {
                newBit.SetBit(i, bit.CheckBit(i) || ex.CheckBit(i));
                if (newBit.CheckBit(i)) newStar++;
            }
            
            if (isWin)
            {             
                // Bonus entry i pays star i, so only stars from the old count up to newStar are
                // paid. For example, star 1 with newStar 3 pays entries 1 and 2.
                if (star != 3)
                {
                    var bonus = battleConfig.GetBonusInfos();
                    var isbonus = false;
                    for (int i = star; i < newStar; i++)
                    {
                        if(bonus.Count > i)
                        {
                            player.GiveBonus(bonus[i].Type,bonus[i].ClassId, bonus[i].Amount, "远野之战");
                            isbonus = true;
                        }
                    }
                    // The merged bits are saved only when at least one bonus entry was paid.
                    if (isbonus)
                    {
                        DData bonusR = player.Role.ExportBonus();
                        response.Set("bonus", bonusR);
                        player.TohnoInfo.SetTohnoBit(battleConfig.Chapter, battleConfig.SubId, newBit);
                    }
                }
            }
            else
            {
                player.Daily.TohnoBattleCount += 1;
            }

            player.HornPassTohno(battleConfig.Chapter);
            response.Set("isWin", isWin);
            // The log gets both the new star count and the larger of the old and new counts.
            TA.LogTohne(player, battleConfig.Chapter, battleConfig.SubId, isWin, newStar, newStar >= star ? newStar : star, args);
            player.Role.SetTaskRecord(1105, id);
            return response;
        }
    }







    /// <summary>
    /// Pays every chapter star reward whose NeedStar the chapter total meets and whose claim bit is
    /// unset, then sets that bit.
    /// </summary>
    public class CMD_TOHNO_STAR_REWARD : RoleCommand
    {

        public override ushort GetMsgID() => 6952;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var chapter = args.QueryInt("chapter");
            var rewards = TohnoStarRewardConfigCategory.Instance.GetChapterRewards(chapter);

            // A chapter with no reward list returns an error with an empty key.
            if (rewards == null || rewards.Count == 0) return ResponseUtil.CommonError("");
            var level_star = player.TohnoInfo.GetTohnoStarByChapter(chapter);
            foreach (var id in rewards)
            {
                var starConfig = TohnoStarRewardConfigCategory.Instance.Get(id);
                if (starConfig == null) continue;
                if (level_star < starConfig.NeedStar) continue;
                if (player.TohnoInfo.CheckStaReWardttBit(starConfig.Id)) continue;
                
                player.GiveBonus(starConfig.GetBonusInfos(), "远野之战");
                player.TohnoInfo.SetStaReWardttBit(id);
            }
            return ResponseUtil.Success;
        }
    }


    /// <summary>
    /// Sweeps one max-star Tohno chapter for diamonds, using one wipeout.
    /// </summary>
    public class CMD_TOHNO_STAR_WIPEOUT : RoleCommand
    {

        public override ushort GetMsgID() => 6953;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var id = args.QueryInt("id");
            var config = TohnoConfigCategory.Instance.Get(id);
            if (config == null) return ResponseUtil.CommonError("Data_Error");
            if (!player.TohnoInfo.ChecktMaxStar(id)) return ResponseUtil.CommonError("Data_Error");
            if (player.TohnoInfo.GetTohonWipeOutCount() <= 0) return ResponseUtil.CommonError("Data_Error"); //没有扫荡次数

            // The price from GetTohonWipeOutDiamond is checked against the balance before anything
            // is spent.
            var diamond = player.TohnoInfo.GetTohonWipeOutDiamond(id);
            if (!player.CheckDiamond(diamond)) return ResponseUtil.CommonError("NotEnough_Diamond");

            player.UseDiamond(diamond, "远野之战");
            player.GiveBonus(config.GetBonusInfos(), "远野之战");
            // WipeOutCount is incremented only after the diamonds are paid and the bonus is given.
            player.TohnoInfo.WipeOutCount += 1;
            return ResponseUtil.Success;
        }
    }

    /// <summary>
    /// Sweeps n times on the highest-id chapter with max stars, scanning ids down from MaxId and
    /// stopping at the first match.
    /// </summary>
    public class CMD_TOHNO_STAR_WIPEOUT_All : RoleCommand
    {
        public override ushort GetMsgID() => 6955;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var n = args.QueryInt("n");
            // n must not exceed the count returned by GetTohonWipeOutCount.
            if (n > player.TohnoInfo.GetTohonWipeOutCount()) return ResponseUtil.CommonError("Data_Error");//没有扫荡次数
            
            for (int i = TohnoConfigCategory.Instance.MaxId; i >= 1; i--)
            {
                if (player.TohnoInfo.ChecktMaxStar(i))
                {
                    TohnoConfig config = TohnoConfigCategory.Instance.Get(i);
                    var dia = 0;

                    // The cost sums the WipeOut price entries indexed by sweep number, starting at
                    // the current WipeOutCount and covering the next n. For example, count 2 with
                    // n 3 adds WipeOut[2], [3] and [4].
                    for (int j = player.TohnoInfo.WipeOutCount; j < player.TohnoInfo.WipeOutCount + n; j++)
                    {
                        var use = player.TohnoInfo.WipeOutCount > j ? 0 : config.WipeOut[j];
                        dia += use;
                    }

                    if (!player.CheckDiamond(dia)) return ResponseUtil.CommonError("NotEnough_Diamond");

                    player.UseDiamond(dia, "远野之战");

                    var w = player.TohnoInfo.WipeOutCount;
                    // Each of the n steps gives the chapter bonus and increments WipeOutCount,
                    // while w holds the starting count so the loop bounds stay fixed.
                    for (int j = w; j < w + n; j++)
                    {
                        if (w <= j)
                        {
                            player.GiveBonus(config.GetBonusInfos(), "远野之战");
                            player.TohnoInfo.WipeOutCount += 1;
                        }
                    }

                    // Returns after the first matching chapter; if no chapter has max stars, plain
                    // Success is returned and nothing is charged.
                    return new DData("bonus", player.Role.ExportBonus());
                }
            }
            return ResponseUtil.Success;
        }
    }
}
