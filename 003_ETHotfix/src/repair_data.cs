/*
 * A GM command that resets or repairs one part of game data, chosen by the "module" query
 * argument. Handle runs with a player; most cases change that player's state, and many then
 * refresh derived cultivate attributes and queue an ExCultivateData extra message naming the
 * changed part. Zone-wide modules are forwarded through SendZone to ProcessZone, and area modules
 * first reset the local play service, then forward through DebugComponent.SendArea to ProcessArea;
 * the forwarded response becomes Handle's result. Handle logs unknown modules and still returns
 * Success, while ProcessZone and ProcessArea answer unknown modules with CommonError.
 */
using System;
using System.IO;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class repair_data : IGMCommand
    {
        /// <summary>
        /// Ends with ResponseUtil.Success for every case that breaks out of the switch, including
        /// the default; only the forwarding cases, themeBossDamage and an importrole call without a
        /// guid return something else.
        /// </summary>
        public override async ETTask<DData> Handle(Player player, DData args)
        {
            // C# string switches compare ordinally and case-sensitively, so mixed-case values such
            // as "cacheDay", "themeBoss" and "themeBossDamage" must be sent with exactly that
            // casing.
            string module = args.QueryString("module");
            switch (module)
            {
                case "artifact":
                    this.ClearCollection(player);
                    break;
                case "mtask":
                    // Sets every main task level to 0, then zeroes daily record 1003 for each
                    // daily task key and record 1004, and resets the daily active value.
                    foreach(var mainTask in TaskMainConfigCategory.Instance.GetAllMainTaskConfig())
                    {
                        player.TaskInfo.SetTaskLevel(mainTask.Key, 0);
                    }
                    foreach (var dailyTask in TaskPoolConfigCategory.Instance.GetDailyTasks())
                    {
                        player.Role.SetDailyRecord(1003, dailyTask.Key, 0);
                    }
                    player.Role.SetDailyRecord(1004, 0);
                    player.Role.Daily.Active = 0;
                    break;
                case "explore":
                    player.Role.ExploreClear(true);
                    break;
                case "ark":
                    // Every team, the figure and the shape container all end up on shape 100. The
                    // container is cleared before shape 100 is added, so afterwards it holds only
                    // the shape the teams point to.
                    foreach(TeamEns team in player.Role.Teams.Values)
                    {
                        team.Shape = 100;
                    }
                    player.Profile.ArtisanLevel = 1;
                    player.Profile.SkillSlotsData = new DData();
                    player.Role.ShapeContainer.Clear();
                    player.Role.ShapeContainer.AddShape(100);
                    player.Role.SetTaskRecord(1035, 0);
                    player.Role.SetRecord(1050, 1);
                    player.Figure.Shape = 100;
                    // Fetter levels are zeroed before the two refresh calls, so the recalculated
                    // fetter and shape attributes are computed from the reset levels.
                    foreach(var shapeFetterId in ShapeFetterConfigCategory.Instance.Keys)
                    {
                        player.Profile.SetShapeFetterLevel(shapeFetterId, 0);
                    }
                    player.Role.CultivateData.RefreshShapeFetter();
                    player.Role.CultivateData.RefreshShapesAttr();
                    break;
                case "adventure":
                    this.ClearAdventure(player);
                    break;
                case "question":
                    // Clears both the Question and Invitation flags and removes the Question
                    // operate record.
                    player.SetRecord(PlayerSystemFlag.Question, false);
                    player.RemoveRecord(PlayerSystemOperate.Question);
                    player.SetRecord(PlayerSystemFlag.Invitation, false);
                    break;
                case "profitdata":
                    // Both "profitdata" and "playerattr" end in FixPlayerAttrs; the second goes
                    // through ReCalcPlayerAttrs.
                    player.FixPlayerAttrs();
                    break;
                case "playerattr":
                    this.ReCalcPlayerAttrs(player);
                    break;
                case "ladderrest":
                    // ResetLadder rebuilds the shared ladder, not only this player's entry, and it
                    // is awaited before Success is returned.
                    await this.ResetLadder(player);
                    break;
                case "figure":
                    // Only adds head icons. Icons of heroes the player has not obtained, and
                    // heroes whose icon id is 0 or below, are skipped, and no existing icon is
                    // removed.
                    foreach(int heroId in UnitConfigCategory.Instance.GetAllHero())
                    {
                        int iconId = FigureItemConfigCategory.Instance.GetUnitIcon(heroId);
                        // Only heroes the player has obtained get their head icon.
                        if(iconId > 0 && player.HasRecord(RecordKey.UnitGain, heroId))
                        { 
                            player.Profile.SetGotHeadIcon(iconId);
                        }
                    }
                    break;
                case "lode":
                    // Calls Clear on each LodeEns rather than on player.Lodes itself.
                    foreach(LodeEns lode in player.Lodes.Values)
                    {
                        lode.Clear();
                    }
                    break;
                case "thrones":
                    player.Thrones.Clear();
                    break;
                case "trial":
                    player.Trial.RefreshData(player);
                    break;
                case "powerchip":
                    // The same three-step pattern recurs below: clear the data, refresh the
                    // matching cultivate attribute so it reflects the emptied state, then queue
                    // the extra message so the client receives that part.
                    player.PowerChip.Clear();
                    player.Role.CultivateData.RefreshEngineAttr();
                    player.AddExtraMessage((int)ExtraMessageCode.ExCultivateData, PlayerWind.ExCultivateData.EngineAttr);
                    break;
                case "zodiac":
                    player.Zodiac.Clear();
                    player.Role.CultivateData.RefreshZodiacAttr();
                    player.AddExtraMessage((int)ExtraMessageCode.ExCultivateData, PlayerWind.ExCultivateData.ZodiacAttr);
                    break;
                case "heropicture":
                    foreach (int unitID in UnitConfigCategory.Instance.GetAllHero())
                    {
                        // Picks the rank record by unit type: a Charger hero has its
                        // HeroPictureCharger record zeroed; any other type has its
                        // HeroPictureFighter record zeroed. Its HeroPictureType record is zeroed
                        // in both cases.
                        int rankKey = UnitConfigCategory.Instance.Get(unitID).UnitType == UnitType.Charger
                        ? PlayerRecordType.HeroPictureCharger : PlayerRecordType.HeroPictureFighter;

                        player.SetRecord(PlayerRecordType.HeroPictureType, unitID, 0);
                        player.SetRecord(rankKey, unitID, 0);
                    }
                    player.Role.CultivateData.RefreshPictureAttr();
                    player.AddExtraMessage((int)ExtraMessageCode.ExCultivateData, PlayerWind.ExCultivateData.PictureAttr);
                    break;
                case "originaltar":
                    player.Role.OriginAltarInfo.Clear();
                    player.Role.CultivateData.RefreshOriginAltarAttr();
                    // After the altar is cleared and its attributes refreshed, the node found by
                    // GetMapNodeKey(1, 11) is set to true again.
                    int nodeId = OriginAltarMapConfigCategory.Instance.GetMapNodeKey(1, 11);
                    player.Role.OriginAltarInfo.SetNode(nodeId, true);
                    player.AddExtraMessage((int)ExtraMessageCode.ExCultivateData, PlayerWind.ExCultivateData.OriginAltar);
                    break;
                case "refreshengine":
                    // Calls ResetEngineCrystal with the highest engine level id, then sets the
                    // engine level to 0 before the attribute refresh.
                    player.Profile.ResetEngineCrystal(EngineLevelConfigCategory.Instance.MaxId);
                    player.Profile.EngineLevel = 0;
                    player.Role.CultivateData.RefreshEngineAttr();
                    player.AddExtraMessage((int)ExtraMessageCode.ExCultivateData, PlayerWind.ExCultivateData.EngineAttr);
                    break;
                case "exercise":
                    // Sets the flag to false for every configured exercise reward id and every
                    // exercise data id.
                    foreach (var item in ExerciseRewardConfigCategory.Instance.Values)
                    {
                        player.Profile.SetExerciseReward(item.Id, false);
                    }
                    foreach (var item in ExerciseDataConfigCategory.Instance.Values)
                    {
                        player.Profile.SetExercise(item.Id, false);
                    }
                    break;
                case "dailysign":
                    var dailySign = RoleExtension.GetActivity<ActivityDailySign>(player.Role, ActivityType.DailySign);
                    // Clears both bonus flag sets at index 1, zeroes the loop and daily counters,
                    // and sets ProgValue to one past Times; for example, Times 3 gives ProgValue
                    // 4.
                    Activity.BonusFlag.Clear(dailySign, 1);
                    Activity.VipBonusFlag.Clear(dailySign, 1);
                    dailySign.Loops = 0;
                    dailySign.DailyTimes = 0;
                    dailySign.ProgValue = dailySign.Times + 1;
                    break;
                case "tohno":
                    break;
                case "draw":
                    // Clears GoldDraw slots 0 through 3 and the other draw records, and zeroes
                    // every DrawInfo counter touched here.
                    player.SetRecord(PlayerRecordType.GoldDraw, 0, false);
                    player.SetRecord(PlayerRecordType.GoldDraw, 1, false);
                    player.SetRecord(PlayerRecordType.GoldDraw, 2, false);
                    player.SetRecord(PlayerRecordType.GoldDraw, 3, false);
                    player.SetRecord(PlayerRecordType.Fairycard, false);
                    player.SetRecord(PlayerRecordType.FairyStone, false);
                    player.DrawInfo.TotalNormalTimes = 0;
                    player.DrawInfo.TotalNormalDiamondTimes = 0;
                    player.DrawInfo.TotalNormalTokenTimes = 0;
                    player.DrawInfo.GuardNormalTimes = 0;
                    player.DrawInfo.OrangeSSSNormalTimes = 0;
                    player.DrawInfo.DimmingNormalTimes = 0;
                    player.SetRecord(PlayerRecordType.ShapeDraw, 0);
                    player.SetRecord(PlayerRecordType.ShapeTokenDraw, 0);
                    player.SetRecord(PlayerRecordType.ConstellationDraw, false);
                    player.SetRecord(PlayerRecordType.ConstellationTokenDraw, false);
                    player.SetRecord(PlayerRecordType.LimitConstellationDraw, false);
                    player.DrawInfo.TotalRaceTimes = 0;
                    player.SetRecord(PlayerRecordType.FairyRace, false);
                    player.SetRecord(PlayerRecordType.FairyRaceLado, false);
                    player.SetRecord(PlayerRecordType.TreasureDraw, 0);
                    player.SetRecord(PlayerRecordType.TreasureFree, 0);
                    break;
                case "castlepeakreset":
                    // "castlepeakreset" and "castlepeakclear" differ only in the boolean passed to
                    // CastlePeakSystem.Reset. Both act on the server-wide CastlePeakComponent
                    // singleton, not on the player.
                    CastlePeakSystem.Reset(SingleComponent<CastlePeakComponent>.Instance, false);
                    break;
                case "castlepeakclear":
                    CastlePeakSystem.Reset(SingleComponent<CastlePeakComponent>.Instance, true);
                    break;
                case "areatrain":
                    // Resets the local play service for the train config, then sends the same args
                    // under the command name "repair_data" to the TrainI area, where ProcessArea
                    // handles "areatrain". That area's response is returned as-is.
                    await SingleComponent<PlayServiceComponent>.Instance.ResetAsync(AreaTrainConfig.AreaTrainService);
                    return await SingleComponent<DebugComponent>.Instance.SendArea(PlayServiceType.TrainI, "repair_data", args);
                case "areatrainrole":
                    player.CastleTrainCampInfo.Clear();
                    break;
                case "areagodfall":
                    // Same pattern as "areatrain", using the god fall service and the GodFall
                    // area.
                    await SingleComponent<PlayServiceComponent>.Instance.ResetAsync(AreaGodFallConfig.AreaGodFallService);
                    return await SingleComponent<DebugComponent>.Instance.SendArea(PlayServiceType.GodFall, "repair_data", args);
                case "areagodfallrole":
                    player.Role.GodFallInfo.Clear();
                    break;
                case "areagodfalllocal":
                    break;
                case "horn":
                    // Acts on the GameWorld.I instance; the player argument is not used in this
                    // case.
                    GameWorld.I.ClearPassTohne();
                    break;
                case "emblem":
                    // Equipped emblems are removed from their units with ReplaceEmblem(IID, 0)
                    // before Emblems.Clear, because once the collection is cleared the equipped
                    // entries can no longer be enumerated.
                    foreach (EmblemEns emblem in player.Role.Emblems.Values)
                    {
                        if (emblem.IsEquip)
                        {
                            player.Role.GetUnit(emblem.Equiper).ReplaceEmblem(emblem.IID, 0);
                        }
                    }
                    player.Role.Emblems.Clear();
                    break;
                case "homeguard":
                    // Resets levels and slots, and sets BattleNum to 5.
                    player.HomeGuardInfo.Level = 0;
                    player.HomeGuardInfo.EndlessLevel = 0;
                    player.HomeGuardInfo.BattleNum = 5;
                    player.HomeGuardInfo.Slots = new DData();
                    player.HomeGuardInfo.EndlessReward = 0;
                    foreach(var lv in HomeGuardLevelConfigCategory.Instance.Values)
                    {
                        // Checks each home guard level against every reward index up to
                        // CommonConfig.HomeGuardReward.Length, and clears only the rewards
                        // currently set.
                        for(int i = 0; i < CommonConfig.HomeGuardReward.Length; i++)
                        {
                            if (player.HomeGuardInfo.CheckReward(lv.Id, i))
                            {
                                player.HomeGuardInfo.SetReward(lv.Id, i, false);
                            }
                        }
                    }
                    // GetUnitEnsList can return null when the player has no home guard units, so
                    // removal runs only when a list exists.
                    var unitEns = player.SpecialUnit.GetUnitEnsList(UnitEnsType.HomeGuard);
                    if(unitEns != null)
                    {
                        foreach(var ens in unitEns)
                        {
                            player.RemoveSpecialUnit(ens.IID, "家园守卫");
                        }
                    }
                    // Adds a fresh special unit for each config marked IsStar. AddSpecialUnit
                    // writes the new unit's id into guardID through ref, which is then used to
                    // look the unit up; its level is set to 1 only when the unit is found and its
                    // Type is 7.
                    foreach(var heroGuard in HomeGuardHeroConfigCategory.Instance.Values)
                    {
                        if(heroGuard.IsStar)
                        {
                            long guardID = 0;
                            player.AddSpecialUnit(ref guardID, heroGuard.Unit, "家园守卫", 7, 1, 3);
                            var usEns = player.GetUnit(guardID);
                            if(usEns != null && usEns.Type == 7)
                            {
                                usEns.Level = 1;
                            }
                        }
                    }
                    break;
                case "trialtower":
                    // Sets both levels to 100, runs the daily refresh, then deletes this player's
                    // entries from both trial tower rank boards.
                    player.TrialTowerInfo.SingleLevel = 100;
                    player.TrialTowerInfo.AllLevel = 100;
                    player.TrialTowerInfo.OnDaily();
                    await Api.Rank.DeleteAsync(LadderRankType.TrialTower, player.Guid, 0);
                    await Api.Rank.DeleteAsync(LadderRankType.TrialTowerTime, player.Guid, 0);
                    break;
                case "cacheDay":
                    Log.Info("关卡停留天数重置");
                    player.Role.UpdateBattleLevelCache(true);
                    break;
                case "themeBoss":
                    Log.Info("活动Boss重置");
                    // Forwarded to the zone; ProcessZone resets ZoneThemeComponent using the "id"
                    // argument.
                    return await SendZone(args);
                case "themeBossDamage":
                    Log.Info("活动Boss伤害增加");
                    // The "id" argument selects the ThemeBoss handler and the "damage" argument
                    // gives the amount. The handler's own response is returned, and Success is not
                    // returned.
                    return await SingleComponent<ThemeComponent>.Instance.GetHandler<Theme_ThemeBoss>(args.QueryInt("id")).AddDamageAsync(player.Role, args.QueryLong("damage"));
                case "cleargift":
                    player.Role.GiftPacks.Clear();
                    break;
                case "firstcharge":
                    player.SetRecord(PlayerRecordType.FirstCharge, false);
                    break;
                case "zonedan":
                // All four zone modules are only forwarded; each has a matching case in
                // ProcessZone.
                case "zonecup":
                case "zonegod":
                case "zonevoidclash":
                    return await SendZone(args); 
                case "heropoetry":
                    player.Role.HeroPoetryInfo.Clear();
                    break;
                case "fish":
                    player.FishingInfo.Clear();
                    player.Fishs.Clear();
                    player.FishingInfo.FreeBait = 0;
                    // BalanceTime is set to the start of the current game day, after the fishing
                    // info and fish collection are cleared and free bait is zeroed.
                    player.FishingInfo.BalanceTime = (long)ETModel.DateMgr.Game.GetDayStartTime();
                    foreach(var item in FishConfigCategory.Instance.Values)
                    {
                        // Every configured fish record is set to false before the rod and fish
                        // attributes are refreshed; task record 1122 is then zeroed.
                        player.SetRecord(PlayerRecordType.Fish, item.Id, false);
                    }

                    player.Role.CultivateData.RefreshFishRodAttr();
                    player.Role.CultivateData.RefreshFishsAttr();
                    player.Role.SetTaskRecord(1122, 0);
                    break;
                case "title":
                    player.Figure.TitleLevel = 0;
                    int levelMax = TitleLevelTaskConfigCategory.Instance.MaxId;
                    // Clears title task bonus flags for ids 1 through MaxId inclusive; for
                    // example, MaxId 5 clears ids 1 to 5.
                    for (int i = 1; i <= levelMax; i++)
                    {
                        player.Profile.SetTitleTaskBonused(i, false);
                    }
                    break;
                case "nationalday":
                    // The as cast yields null when there is no NationalDay theme or it is not a
                    // ThemePresent; the case then changes nothing and Success is still returned.
                    var theme = player.Role.GetThemeByType(ThemeType.NationalDay) as ThemePresent;
                    if(theme == null)
                    {
                        break;
                    }
                    theme.ClearBonused();
                    break;
                case "resonance":
                    // Locks the Resonance and Shape unlocks and unlock kind 156, then clears the
                    // resonance info.
                    player.SetUnlock(UnlockKind.Resonance, false);
                    player.SetUnlock(UnlockKind.Shape, false);
                    player.SetUnlock(156, false);
                    player.ResonanceInfo.Clear();
                    break;
                case "maze":
                    // The maze team is dropped first and then rebuilt from the configured maze
                    // team, before the maze data is refreshed asynchronously.
                    player.Role.Teams.Drop(TeamType.Maze);
                    player.Role.Teams.CopyFromPve(TeamConfig.GetTeam(TeamType.Maze), true);
                    await player.MazeInfo.RefreshData(player);
                    break;
                case "collectionstele":
                    player.CollectionStele.Clear();
                    player.Role.CultivateData.RefresshCollectSteleAttr();
                    break;
                case "herospirit":
                    {
                        // The braces scope shop to this block. Shop 25 is refreshed only when the
                        // player has it; the hero spirit reset times are cleared for chapters 1
                        // through MaxChapter inclusive.
                        var shop = player.Shops.Get(25);
                        if(shop != null)
                        {
                            shop.RefreshShopGood();
                        }
                    }
                    player.HeroSpiritInfo.ResetTime = 0;
                    player.HeroSpiritInfo.MaxAchieve = 0;
                    for (int chapter = 1; chapter <= HeroSpiritConfigCategory.Instance.MaxChapter; ++chapter)
                    {
                        player.HeroSpiritInfo.SetChapterResetTime(chapter, 0);
                    }
                    break;
                case "herospiritfull":
                    {
                        var heroSpiritCon = player.HeroSpiritContainer;
                        // Works on the player's current plan: for every enabled config it finds or
                        // creates that plan's entry, records the items that raising it would have
                        // cost, then activates it at the config's star.
                        int plan = player.HeroSpiritInfo.Plan;
                        // 激活技能
                        foreach (HeroSpiritConfig heroSpiritConfig in HeroSpiritConfigCategory.Instance.GetAll())
                        {
                            if (heroSpiritConfig.Disable)
                            {
                                continue;
                            }
                            // The entry id combines the plan and the config id, so each plan keeps
                            // its own set of entries.
                            int entId = HeroSpiritEns.GetEnsId(plan, heroSpiritConfig.Id);

                            HeroSpiritEns ens = heroSpiritCon.Get(entId);
                            int cost = 0;
                            if (ens == null)
                            {
                                ens = heroSpiritCon.New(RadixHelper.UID(entId), new DData()) as HeroSpiritEns;
                            }
                            if (heroSpiritConfig.IsSkill())
                            {
                                var heroSkillCfg = HeroSpiritSkillConfigCategory.Instance.Get(heroSpiritConfig.Chapter);
                                // Skill cost is the sum of Needs[i] from the current star up to
                                // one below the target star, counting 0 when the skill config is
                                // missing or Needs is too short. For example, star 1, target 3 and
                                // Needs {10,20,30} give 20+30 = 50, recorded against item 1295.
                                for (int i = ens.Star; i < heroSpiritConfig.Star; i++)
                                {
                                    int skillCost = (heroSkillCfg != null && heroSkillCfg.Needs.Length > i) ? heroSkillCfg.Needs[i] : 0;
                                    cost += skillCost;
                                }
                                player.HeroSpiritInfo.AddPlanItemUse(plan, 1295, cost);
                            }
                            else
                            {
                                // Non-skill cost is the star difference plus 1 when the entry is
                                // not yet active, and that amount is recorded for each needed
                                // item. For example, an inactive entry at star 0 with target 3
                                // costs 4.
                                cost = heroSpiritConfig.Star - ens.Star;
                                if (!ens.IsActive)
                                {
                                    cost ++;
                                }
                                for (int i = 0; i < heroSpiritConfig.Needs.Length; i++)
                                {
                                    player.HeroSpiritInfo.AddPlanItemUse(plan, heroSpiritConfig.Needs[i], cost);
                                }
                            }
            
                            // IsActive and Star are set only after the cost has been computed,
                            // because the cost reads their old values.
                            ens.IsActive = true;
                            ens.Star = heroSpiritConfig.Star;
                            HeroSpiritEns.AfterEnsRefresh(ens, null, true);
                        }

                        player.Role.CultivateData.RefreshHeroSpirit();
                        player.AddExtraMessage((int)ExtraMessageCode.ExCultivateData, PlayerWind.ExCultivateData.FishShip);
                    }
                    break;
                case "herospiritfullitem":
                    {
                        // Collects the distinct item ids needed by enabled non-skill configs; the
                        // HashSet makes each item granted once even when several configs share it.
                        var heroSpiritCfgs = HeroSpiritConfigCategory.Instance.GetAll();
                        HashSet<int> needItems = new HashSet<int>();
                        foreach (HeroSpiritConfig heroSpiritConfig in heroSpiritCfgs)
                        {
                            if (heroSpiritConfig.IsSkill() || heroSpiritConfig.Disable)
                            {
                                continue;
                            }
                            for (int i = 0; i < heroSpiritConfig.Needs.Length; i++)
                            {
                                needItems.Add(heroSpiritConfig.Needs[i]);
                            }
                        }
                        // At least 1 of each item is given: a missing or 0 "num" gives 1, and
                        // "num" 5 gives 5.
                        int num = Math.Max(1, args.QueryInt("num"));
                        foreach (var item in needItems)
                        {
                            player.GiveBonus(item, num, "GM");
                        }
                    }
                    break;
                case "charge2":
                    // A "num" of 0 or below, including a missing one, falls back to 128.
                    int num1 = args.QueryInt("num");
                    if(num1 <= 0)
                    {
                        num1 = 128;
                    }
                    player.Role.RefreshDailyChargeBuff2(num1);
                    break;
                case "rewardboard":
                    player.Daily.RewardBoardRefreshTimes = 0;
                    break;
                case "importrole":
                    // The "guid" argument names the role to import, and it is required. The target
                    // is the current player's guid, captured into playerGuid for the deferred
                    // action.
                    var guid = args.QueryString("guid");
                    if (string.IsNullOrEmpty(guid))
                    {
                        return ResponseUtil.CommonError("guid不能为空");
                    }
                    var playerGuid = player.Guid;
                    async void action()
                    {
                        string fileName = string.Empty;
                        // Imports from the local role file when GetRoleFile's path exists;
                        // otherwise it uses the Cos import. Only the resulting file name is
                        // logged.
                        if (File.Exists(ETModel.App.Options.GetRoleFile(guid)))
                        {
                            fileName = await PlayerComponentSystem.ImportRole(SingleComponent<PlayerComponent>.Instance, playerGuid, guid);
                        }
                        else
                        {
                            fileName = await PlayerComponentSystem.ImportRoleCos(SingleComponent<PlayerComponent>.Instance, playerGuid, guid);
                        } 
                        Log.Info(fileName);
                    }
                    Scene scene = Game.Scene;
                    // The import is scheduled through TimerComponent.Delay(100, ...), so Handle
                    // returns Success before it runs. If the scene has no TimerComponent, the ?.
                    // skips the call and no import is scheduled.
                    scene.GetComponent<TimerComponent>()?.Delay(100, action);
                    break;
                case "exportrole":
                    // Exports the player given by "guid", or the current player when it is empty.
                    // "islocal" chooses local export or Cos export; unlike import, this is awaited
                    // before Success is returned.
                    var playerGuidex = args.QueryString("guid");
                    if (string.IsNullOrEmpty(playerGuidex))
                    {
                        playerGuidex = player.Guid;
                    }
                    string fileNamex = string.Empty;
                    if (args.QueryBoolean("islocal"))
                    {
                        fileNamex = await PlayerComponentSystem.ExportRole(SingleComponent<PlayerComponent>.Instance, playerGuidex);
                    }
                    else
                    {
                        fileNamex = await PlayerComponentSystem.ExportRoleCos(SingleComponent<PlayerComponent>.Instance, playerGuidex);
                    }
                    
                    Log.Info(fileNamex);
                    break;
                default:
                    // Unknown modules are only logged; Handle still returns Success.
                    Log.Error($"Not support data repair of {args.QueryString("module")}");
                    break;
            }
            return ResponseUtil.Success;
        }

        public override ETTask<DData> ProcessDist(DData args)
        {
            string module = args.QueryString("module");
            // Defers entirely to the base implementation.
            return base.ProcessDist(args);
        }

        /// <summary>
        /// Runs on the zone for modules forwarded by SendZone. "themeBoss" and "zonevoidclash" both
        /// reset ZoneThemeComponent for the "id" argument; of the resets, only ZoneCup's is
        /// awaited.
        /// </summary>
        public override async ETTask<DData> ProcessZone(DData args)
        {
            string module = args.QueryString("module");
            switch (module)
            {
                case "zonedan":
                    SingleComponent<ZoneDanComponent>.Instance.Reset();
                    break;
                case "zonecup":
                    await SingleComponent<ZoneCupComponent>.Instance.Reset();
                    break;
                case "zonegod":
                    SingleComponent<ZoneGodRegionComponent>.Instance.Reset();
                    break;
                case "themeBoss":
                    SingleComponent<ZoneThemeComponent>.Instance.Reset(args.QueryInt("id"));
                    break;
                case "zonevoidclash":
                    SingleComponent<ZoneThemeComponent>.Instance.Reset(args.QueryInt("id"));
                    break;
                default:
                    return ResponseUtil.CommonError($"未支持{module}");
            }
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Runs on the area for modules forwarded by SendArea, and resets that area's
        /// AreaPlayServiceComponent for the matching service config.
        /// </summary>
        public override async ETTask<DData> ProcessArea(PlayServiceConfig service, DData args)
        {
            string module = args.QueryString("module");
            switch (module)
            {
                case "areatrain":
                    await SingleComponent<AreaPlayServiceComponent>.Instance.ResetAsync(AreaTrainConfig.AreaTrainService);
                    break;
                case "areagodfall":
                    await SingleComponent<AreaPlayServiceComponent>.Instance.ResetAsync(AreaGodFallConfig.AreaGodFallService);
                    break;
                default:
                    return ResponseUtil.CommonError($"未支持{module}");
            }
            return ResponseUtil.Success;
        }

        private ETTask<DData> SendZone(DData args)
        {
            // Sends the unchanged args under the command name "repair_data", so the "module" value
            // is still available to the receiving side.
            return SingleComponent<DebugComponent>.Instance.SendZone("repair_data", args);
        }
      
        /// <summary>
        /// Zeroes every collection group level, resets each collect attribute bonus, replaces the
        /// skill data and zeroes the collect value before clearing the collections. The attribute
        /// fixes and refreshes come after all resets, so they see the emptied state.
        /// </summary>
        private void ClearCollection(Player player)
        {
            foreach (var groupId in CollectionGroupConfigCategory.Instance.Keys)
            {
                player.Profile.SetCollectionGroupLevel(groupId, 0);
            }

            foreach (var type in CollectValueAttrConfigCategory.Instance.Keys)
            {
                player.Profile.ResetCollectAttrBonus(type);
            }
            player.Profile.CollectionSkillsData = new DData();
            player.Profile.CollectValue = 0;
            
            player.Collections.Clear();
            player.FixPlayerAttrs();
            player.Role.CultivateData.RefreshCollectAttr();
            player.Role.CultivateData.RefreshCollectValueAttr();
            //收藏系统刷新
            player.AddExtraMessage((int)ExtraMessageCode.ExCultivateData, PlayerWind.ExCultivateData.CollectionAll);
        }

        private void ClearAdventure(Player player)
        {
            // Sets the VIP level back with SetVipLevel(0, 0) and fixes player attributes before
            // clearing the Punish activity.
            player.Role.SetVipLevel(0, 0);
            player.FixPlayerAttrs();
            var activity = player.Role.GetActivity(ActivityType.Punish);
            activity.Clear();
            //重置充值特权
            player.Role.CultivateData.RefreshVIPAttr();
            //冒险刷新
            player.AddExtraMessage((int)ExtraMessageCode.ExCultivateData, PlayerWind.ExCultivateData.VIPLevel);
        }
        //刷新玩家属性
        private void ReCalcPlayerAttrs(Player player)
        {
            player.FixPlayerAttrs();
        }
        /// <summary>
        /// Rebuilds the shared ladder. It unloads the component, drops the Team rank board and
        /// deletes both Redis hash keys, awaiting each step in turn, so Init runs only after both
        /// keys are gone.
        /// </summary>
        private async ETTask ResetLadder(Player player)
        {
            await LadderComponentSystem.Unload(LadderComponent.Instance);
            await Api.Rank.DropAsync(LadderRankType.Team, 0);
            await Redis.COMMON.RemoveKeyAsync(LadderComponent.Instance.HASH_KEY);
            await Redis.COMMON.RemoveKeyAsync(LadderComponent.Instance.TEAM_HASH_KEY);
            
            await LadderComponentSystem.Init(LadderComponent.Instance);
            Log.Error((await Redis.COMMON.LoadDDataAsync(LadderComponent.Instance.TEAM_HASH_KEY)).ToString());
            // This player's ladder info is cleared only after the ladder is re-initialized, then
            // LoadLadder repopulates it from the rebuilt ladder.
            player.Role.LadderInfo.Clear();
            await RoleSystem.LoadLadder(player);
        }
    }
}
