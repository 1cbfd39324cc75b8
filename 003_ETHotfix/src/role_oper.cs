using System;
using System.Collections.Generic;
using ETModel;
using UnityEngine;

namespace ETHotfix
{
    public class role_oper : IGMCommand
    {
        public override async ETTask<DData> Handle(Player player, DData args)
        {
            var type = args.QueryString("type", null);

            switch (type)
            {
                case "daily":
                    player.Role.UpdateDaily(DateMgr.Game.Now);
                    break;
                case "set_tutorial":
                    var key = args.QueryString("key", null);
                    SetTutorial(player, key);
                    break;

                case "reset_tutorial":
                    var resetKey = args.QueryString("key", null);
                    ResetTutorial(player, resetKey);
                    break;

                case "daily_active":
                    DailyActive(player, args.QueryInt("num", 0));
                    break;

                case "lock_system":
                    var unlockKind = args.QueryInt("id", 0);
                    LockSystem(player, unlockKind);
                    break;

                case "clear_currency":
                    ClearCurrency(player);
                    break;

                case "clear_diamond":
                    ClearDiamond(player);
                    break;

                case "clear_mailconfigrecord":
                    var mailRecord = args.QueryInt("id", 0);
                    player.SetRecord(RecordKind.MailConfigId, mailRecord, false);
                    break;

                case "explore_quick":
                    var quickHour = args.QueryInt("hour", 0);
                    QuickExplore(player, quickHour);
                    break;

                case "jump_maplevel":
                {
                    await JumpMapLevel(player, args);
                    break;
                }

                case "jump_tower":
                {
                    await JumpTower(player, args);
                    break;
                }

                case "jump_racetower":
                {
                    await JumpRaceTower(player, args);
                    break;
                }

                case "unlock_shape":
                {
                    UnlockShape(player);
                    break;
                }

                case "unlock_system":
                {
                    await UnlockSystem(player, args);
                    break;
                }

                case "getunit":
                    // 道具
                    var iid = args.QueryLong("iid", 0);
                    bool isSpecialUnit = false;
                    var unit = player.UnitContainer.GetUnit(iid);
                    if (unit == null)
                    {
                        unit = player.SpecialUnit.GetSpecialUnit(iid);
                        isSpecialUnit = true;
                    }
                    if (unit != null)
                    {
                        Log.Error($"find unit[{iid}] : {unit.UnitId}-{unit.Level}-{unit.Quality} isSpecial|{isSpecialUnit} ---{player.Guid}");
                    }
                    else
                    {
                        Log.Error($"can't find unit[{iid}] : ---{player.Guid}");
                    }
                    break;
                case "reset_dailyboss":
                    player.DailyBossInfo.BossDamage = 0;
                    player.DailyBossInfo.BossStep = 0;
                    player.DailyBossInfo.ServerRewardId = 0;
                    player.DailyBossInfo.AccuDamage = 0;
                    await DailyBossComponentSystem.ResetAsync(DailyBossComponent.Instance);
                    await DebugComponentSystem.SendZone(DebugComponent.Instance, nameof(role_oper), args);
                    break;
                case "vip_level":
                    SetVipLevel(player.Role, args);
                    break;

                case "unlock_slots":
                    player.Role.SetSlotUnlock(UnitSlotConfigCategory.Instance.Get(201), true);
                    player.Role.SetSlotUnlock(UnitSlotConfigCategory.Instance.Get(302), true);
                    player.Role.SetSlotUnlock(UnitSlotConfigCategory.Instance.Get(304), true);

                    break;

                case "setscoredraw":
                    SetScoreDraw(player, args);
                    break;

                case "setrelicaccudraw":
                    SetRelicAccuDraw(player, args);
                    break;

                case "handbookcheat":
                {
                    //完成下一章节
                    //图鉴奖励任务
                    var taskList = HandBookTaskConfigCategory.Instance.GetRewords(player, player.Profile.HandBookLevel + 1);
                    if (taskList != null)
                    {
                        foreach (var task in taskList)
                        {
                            //设置任务完成
                            player.SetRecord(RecordKind.HandBook, task.Id, true);
                        }
                    }
                    else
                    {
                        return await ResponseUtil.SuccessTask();
                    }

                    break;
                }

                case "handbookcheatjump":
                {
                    //完成指定章节
                    int chapterHandBook = args.QueryInt("level", 0);
                    int nowChapter = player.Profile.HandBookLevel + 1;
                    var jumpLevel = Mathf.Max(1, chapterHandBook);
                    if (jumpLevel == nowChapter)
                    {
                        return await ResponseUtil.SuccessTask();
                    }

                    //已完成
                    if (nowChapter > jumpLevel)
                    {
                        for (int i = nowChapter; i >= jumpLevel; i--)
                        {
                            List<HandBookTaskConfig> Tasks = HandBookTaskConfigCategory.Instance.GetRewords(player, i);
                            if (Tasks == null)
                            {
                                continue;
                            }

                            foreach (var task in Tasks)
                            {
                                //设置任务未完成
                                player.SetRecord(RecordKind.HandBook, task.Id, false);
                            }
                        }

                        player.Profile.HandBookLevel = jumpLevel - 1;
                        break;
                    }
                    else
                    {
                        var finish = jumpLevel;

                        for (int i = nowChapter; i < jumpLevel; i++)
                        {
                            //图鉴奖励任务
                            var tasks = HandBookTaskConfigCategory.Instance.GetRewords(player, i);
                            finish = i;
                            if (tasks == null)
                            {
                                break;
                            }

                            foreach (var task in tasks)
                            {
                                //设置任务完成
                                if (!player.HasRecord(RecordKind.HandBook, task.Id))
                                {
                                    player.SetRecord(RecordKind.HandBook, task.Id, true);

                                    player.GiveBonus(task.GetBonusInfos(), "GM");
#if ENABLE_TDANALYTICS
                                    //埋底tag:tab152019092214105
                                    TA.LogHandBook(player, i, task.Id);
#endif
                                }
                            }

                            await player.FinishHandBook(i);
                        }

                        //检查接下来的章节任务考虑是否可重置为未完成
                        var nextTasks = HandBookTaskConfigCategory.Instance.GetRewords(player, finish + 1);
                        if (nextTasks != null)
                        {
                            foreach (var task in nextTasks)
                            {
                                //设置任务未完成
                                player.SetRecord(RecordKind.HandBook, task.Id, false);
                            }
                        }

                        player.Profile.HandBookLevel = finish;
                        break;
                    }
                }

                case "powerchiplevelmax":
                    player.PowerChip.Level = 9999;
                    break;

                case "tohnowin":
                {
                    //托诺挑战通关第一章
                    var chapter = TohnoConfigCategory.Instance.GetTohnoNewChapter(player);
                    var config = TohnoConfigCategory.Instance.Get(chapter);

                    //无托诺章节配置
                    if (config == null)
                    {
                        break;
                    }

                    List<TohnoLevelConfig> levelList = TohnoLevelConfigCategory.Instance.GetLevel(config.Id);

                    //三个条件
                    int value = 0;
                    BitsHelper.SetBit(ref value, 0, true);
                    BitsHelper.SetBit(ref value, 1, true);
                    BitsHelper.SetBit(ref value, 2, true);

                    foreach (var level in levelList)
                    {
                        player.TohnoInfo.SetTohnoBit(level.Chapter, level.SubId, value);
                    }

                    break;
                }

                case "diamondadvcheat":
                {
                    //钻头玉
                    //先设置在第十节点关卡中
                    DiamondAdventure info = player.DiamondAdventure;
                    info.InNode = 10;
                    info.State = 0;
                    info.IsOver = false;
                    break;
                }

                case "diamondadvup":
                {
                    //钻头玉升级
                    DiamondAdventure info = player.DiamondAdventure;

                    //设置结束
                    info.IsOver = true;

                    //挑战次数满足
                    info.AddTaskValue(1, 1);

                    var nextLevel = info.Level + 1;
                    if (nextLevel < 30)
                    {
                        info.NextLevel = nextLevel;
                    }

                    //设置为可刷新
                    info.RefreshDay = 0;
                    info.InNode = 10;
                    info.State = 1;

                    //日刷新
                    info.UpdateDaily();
                    break;
                }

                case "jump_homeguard":
                {
                    //设置家园守卫挑战圈数
                    bool isEndless = args.QueryBoolean("isEndless", false);
                    if (isEndless)
                    {
                        player.HomeGuardInfo.EndlessLevel = args.QueryInt("level", 0);
                    }
                    else
                    {
                        player.HomeGuardInfo.Level = args.QueryInt("level", 0);
                    }

                    break;
                }

                case "jump_challengedungeon":
                {
                    //挑战副本
                    player.ChallengeDungeonInfo.Chapter = args.QueryInt("chapter", 0);
                    player.ChallengeDungeonInfo.Level = args.QueryInt("level", 0);
                    player.ChallengeDungeonInfo.IsMulti = false;
                    player.ChallengeDungeonInfo.ClearRewardRec();
                    break;
                }

                case "jump_trialTower":
                {
                    TrialTowerExtension.SetLevel(player.TrialTowerInfo, args.QueryBoolean("isSingle", false), args.QueryInt("level", 0), 0);
                    break;
                }

                case "castletrialcamplv":
                {
                    player.CastleTrainCampInfo.HightScore = 0;
                    player.CastleTrainCampInfo.HightStorey = args.QueryInt("lv", 0);
                    player.CastleTrainCampInfo.LowScore = 0;
                    player.CastleTrainCampInfo.LowStorey = args.QueryInt("lv", 0);
                    player.CastleTrainCampInfo.ClearLowBoxFlag();
                    player.CastleTrainCampInfo.ClearHightBoxFlag();
                    break;
                }

                case "refreshtask":
                {
                    TryGenerateTasks(player, args);
                    break;
                }

                case "worldtreelv":
                {
                    player.Profile.WorldTreeLevel = args.QueryInt("lv", 0);
                    player.Role.CultivateData.RefreshWorldTreeAttr();
                    player.AddExtraMessage(11, 38L);
                    Api.Rank.TryInsert(player.Role, 30, player.Profile.WorldTreeLevel);
                    break;
                }

                case "heropoetry":
                {
                    //GM通关英雄
                    var units = player.Role.SpecialUnit.GetUnitEnsList(UnitEnsType.HeroPoetry);
                    if (units != null)
                    {
                        foreach (var specialUnit in units)
                        {
                            player.RemoveSpecialUnit(specialUnit.IID, "英雄诗篇");
                        }
                    }

                    player.HeroPoetryInfo.Clear();
                    //参数 2-1-4
                    var value = args.QueryString("str", null).Split(',');
                    var chapter = int.Parse(value[0]);
                    var indexChapter = int.Parse(value[1]);
                    var indexLv = int.Parse(value[2]);

                    for (var i = 1; i <= chapter; i++)
                    {
                        if (i < chapter)
                        {
                            //章节小于进度
                            player.HeroPoetryInfo.SetHeroRewardBit(i, true);
                        }

                        var chapterCount = HeroPoetryLevelConfigCategory.Instance.GetChapterNum(i);
                        for (var j = 1; j <= chapterCount; j++)
                        {
                            foreach (var levelConfig in HeroPoetryLevelConfigCategory.Instance.GetConfigs(i, j))
                            {
                                if (i < chapter || (indexChapter > j))
                                {
                                    player.HeroPoetryInfo.SetClearanceBit(i, j, levelConfig.LevelId, true);
                                    player.HeroPoetryInfo.SetChapterRewardBit(i, j, true);
                                }
                                else if (i == chapter && indexChapter == j && levelConfig.LevelId < indexLv)
                                {
                                    player.HeroPoetryInfo.SetClearanceBit(i, j, levelConfig.LevelId, true);
                                }
                            }
                        }
                    }

                    break;
                }

                case "jump_titlelevel":
                {
                    //角色信息 称号
                    player.Figure.TitleLevel = args.QueryInt("level", 0);
                    player.Role.CultivateData.RefreshTitleLevelAttr();
                    player.AddExtraMessage(11, 45);
                    break;
                }

                case "holyvaultjump":
                {
                    //圣物寻宝设置 减速 减星
                    var v = args.QueryInt("v", 0);
                    var difficulty = v / 100;
                    var level = v % 100;
                    player.Role.HolyVaultInfo.Difficulty = difficulty;
                    player.Role.HolyVaultInfo.Level = level;
                    player.Role.HolyVaultInfo.StarReward = 0;
                    player.Role.HolyVaultInfo.Star1 = 0;
                    player.Role.HolyVaultInfo.Star2 = 0;
                    player.Role.HolyVaultInfo.Star3 = 0;
                    break;
                }

                case "holyvaultdraw":
                {
                    //圣物寻宝设置 抽取次数
                    var v = args.QueryInt("v", 0);
                    if (v <= 0)
                    {
                        v = 10;
                    }

                    player.Role.HolyVaultInfo.BuyDrawTimes += v;
                    break;
                }

                case "castlepeak_lv":
                {
                    //竞技场
                    var region = args.QueryInt("r", 0);
                    var score = args.QueryInt("s", 0);
                    var id = player.Guid;
                    score = CastlePeakConfig.BuildScore(region, score);
                    var member = SingleComponent<CastlePeakComponent>.Instance.Data.Members.GetMember(id);
                    if (member == null)
                    {
                        member = SingleComponent<CastlePeakComponent>.Instance.Data.Members.AddMember(id, region, score);
                    }
                    else
                    {
                        SingleComponent<CastlePeakComponent>.Instance.Data.Members.DelRegion(member);
                        member.Region = region;
                        member.Score = score;
                        SingleComponent<CastlePeakComponent>.Instance.Data.Members.AddRegion(member);
                    }

                    Api.Rank.TryInsert(22, id, score);

                    var info = player.CastlePeakInfo;
                    info.Region = region;
                    info.Score = score;
                    player.Role.SetTaskMaxRecord(RecordTaskKind.OPPCastlePeakLv, region);

                    break;
                }

                case "godfallgm":
                {
                    //加入神陨联赛
                    GodFallGm(args.QueryInt("num", 0)).Coroutine();

                    break;
                }

                case "godfallgmarea":
                {
                    PostZoneDists(args);
                    break;
                }

                case "godfallteam": //请求小队
                {
                    player.Role.GodFallInfo.QuickTeam();
                    break;
                }

                case "mazeitem":
                {
                    //破译装备
                    var value = args.QueryInt("id", 0);
                    var config = MazeRemainsConfigCategory.Instance.Get(value);
                    if (config == null)
                    {
                        break;
                    }

                    if (!player.MazeInfo.Remains.Contains(config.Id))
                    {
                        player.MazeInfo.Remains.Add(config.Id);
                        player.MazeInfo.Remains = player.MazeInfo.Remains; //dict重赋值

                        //战利品
                        if (!player.MazeInfo.WinCureRemains.Contains(config.Id))
                        {
                            player.MazeInfo.WinCureRemains.Add(config.Id);
                            player.MazeInfo.WinCureRemains = player.MazeInfo.WinCureRemains; //dict重赋值
                        }
                    }
                    else
                    {
                        player.MazeInfo.Remains.Remove(config.Id);
                        player.MazeInfo.Remains = player.MazeInfo.Remains; //dict重赋值

                        //战利品
                        if (player.MazeInfo.WinCureRemains.Contains(config.Id))
                        {
                            player.MazeInfo.WinCureRemains.Remove(config.Id);
                            player.MazeInfo.WinCureRemains = player.MazeInfo.WinCureRemains; //dict重赋值
                        }
                    }

                    break;
                }

                case "jump_jobtrial":
                {
                    int battleType = player.JobTrialInfo.GetBattleType();
                    int level = args.QueryInt("level", 0);
                    int mod = level % 5;
                    int reward = level / 5; //api下发的等级已经扣除了天级
                    if (mod == 0)
                    {
                        reward--;
                    }

                    if (reward < 0)
                    {
                        reward = 0;
                    }

                    switch (battleType)
                    {
                        case 1:
                            player.JobTrialInfo.JobLevel1 = level;
                            player.JobTrialInfo.Box1 = reward;
                            break;
                        case 2:
                            player.JobTrialInfo.JobLevel2 = level;
                            player.JobTrialInfo.Box2 = reward;
                            break;
                        case 3:
                            player.JobTrialInfo.JobLevel3 = level;
                            player.JobTrialInfo.Box3 = reward;
                            break;
                        case 4:
                            player.JobTrialInfo.JobLevel4 = level;
                            player.JobTrialInfo.Box4 = reward;
                            break;
                    }

                    break;
                }

                case "fish_lv":
                    var fishLv = args.QueryInt("s", 0);
                    player.FishingInfo.FishingLevel = Math.Max(1, fishLv);
                    player.Role.CultivateData.RefreshFishingAttr();
                    player.Role.AddExtraMessage(11, 41L);
                    break;

                case "fish_rlv":
                    var rodLv = args.QueryInt("s", 0);
                    player.FishingInfo.FishingRodLevel = Math.Max(1, rodLv);
                    player.Role.CultivateData.RefreshFishingAttr();
                    player.Role.AddExtraMessage(11, 41L);
                    break;

                case "fish_star":
                    var star = args.QueryInt("s", 0);
                    player.FishingInfo.FishingRodStar = Math.Max(1, star);
                    player.Role.CultivateData.RefreshFishingAttr();
                    player.Role.AddExtraMessage(11, 41L);
                    break;
                case "setdiamond_drawtimes":
                    //特殊钻抽
                    var diamondTimes0 = args.QueryInt("times", 0);
                    player.Role.DrawInfo.DiamondDrawTimes = diamondTimes0;
                    break;
                case "setdiamond_totaltimes":
                    //特殊钻抽
                    var diamondTimes1 = args.QueryInt("times", 0);
                    player.Role.DrawInfo.DiamondTotalTimes = diamondTimes1;
                    break;
                case "setdiamond_nextguardtimes":
                    //特殊钻抽
                    var diamondTimes2 = args.QueryInt("times", 0);
                    player.Role.DrawInfo.DiamondNextGuardTimes = diamondTimes2;
                    break;

                case "setlastactive":
                    //设置角色上一次活跃天数
                    var day = args.QueryInt("v", 0);
                    player.Role.Profile.LastActive = day;
                    break;

                case "unbind":
                    //强制删除角色
                    return await LoginComponentSystem.CMD_G2L_UNBIND_ROLE(LoginComponent.Instance, player.Role);
            }

            return await ResponseUtil.SuccessTask();
        }

        public static void SetTutorial(Player player, string key)
        {
            if (key == "all")
            {
                foreach (var typeNode in TutorialMgr.Instance.GetAllType())
                {
                    player.SetTutorials(typeNode.Key);
                }

                foreach (UnlockConfig config in UnlockConfigCategory.Instance.GetAll())
                {
                    if (config.IsTutorial && player.IsUnlock(config.UnlockType))
                    {
                        player.Role.DoUnlock(config.UnlockType);
                    }
                }
            }
            else
            {
                player.SetTutorials(key);
            }
        }

        private void ResetTutorial(Player player, string key)
        {
            var type = TutorialMgr.Instance.GetTypeKey(key);
            player.Profile.SetTutorials(type, false);

            if (key == "Narcissus")
            {
                player.SetRecord(RecordKind.FinishBattle, 13009, false);
            }
            else if (key == "DollyAfter")
            {
                player.SetRecord(RecordKind.FinishBattle, 14005, false);
            }
        }

        private void DailyActive(Player player, int num)
        {
            player.Role.AddDailyActive(num);
        }

        private void LockSystem(Player player, int unlockKind)
        {
            if (SingleComponent<UnlockHelper>.Instance.GetConfig(unlockKind).Disable)
            {
                return;
            }

            player.SetUnlock(unlockKind, false);
        }

        private void ClearCurrency(Player player)
        {
            player.Role.UseGold(player.Profile.Gold, "GM");
            player.Role.UseUnitExp(player.Profile.UnitExp, "GM");
        }

        private void ClearDiamond(Player player)
        {
            player.UseDiamond((int) player.Profile.Diamond, "GM");
        }

        private void QuickExplore(Player player, int hour)
        {
            var second = hour <= 0 ? 7200 : hour * 3600;

            player.Role.ExploreQuick(second, "GM");
        }

        private async ETTask JumpMapLevel(Player player, DData args)
        {
            int level = args.QueryInt("level", 0);
            bool isReward = args.QueryBoolean("isReward", false);
            await JumpMapLevel(player, level, isReward);
        }

        public static async ETTask JumpMapLevel(Player player, int level, bool isReward = false)
        {
            level = Mathf.Max(1, level);
            int startChapter = player.Role.Profile.BattleChapter;
            int startLevel = player.Role.Profile.BattleLevel;
            int startPassLevel = player.TotalPassLevel;
            for (int i = 1; i <= SingleComponent<LevelHelper>.Instance.MaxBattleChapter; i++)
            {
                ChapterConfig chapterConfig = ChapterConfigCategory.Instance.Get(i);
                if (chapterConfig == null)
                {
                    continue;
                }

                if (level <= chapterConfig.PreLevelNum + chapterConfig.LevelNum)
                {
                    player.Profile.SetBattleChapter(i, level - chapterConfig.PreLevelNum);
                    break;
                }

                //最大章节
                if (i == SingleComponent<LevelHelper>.Instance.MaxBattleChapter)
                {
                    int maxNum = SingleComponent<LevelHelper>.Instance.GetLevelNum(i);
                    player.Profile.SetBattleChapter(i, maxNum);
                }
            }

            long totalGold = 0;
            long totalExp = 0;
            for (int i = startChapter; i <= player.Profile.BattleChapter; i++)
            {
                level = i == startChapter ? startLevel : 1;
                int maxLevel = i == player.Profile.BattleChapter ? player.Profile.BattleLevel : SingleComponent<LevelHelper>.Instance.GetLevelNum(i);
                while (level < maxLevel)
                {
                    int middleLevel = i;
                    int goldAmount = 0;
                    int expAmount = 0;
                    int unitExp = 0;
                    goldAmount = SingleComponent<LevelHelper>.Instance.GetLevelGold(middleLevel, level);
                    expAmount = SingleComponent<LevelHelper>.Instance.GetLevelExp(middleLevel, level);
                    unitExp = SingleComponent<LevelHelper>.Instance.GetLevelUnitExp(middleLevel, level);
                    goldAmount = player.GetPassLevelGold((int) goldAmount);
                    expAmount = player.GetPassLevelExp((int) expAmount);
                    if (isReward)
                    {
                        player.AddUnitExp(unitExp, "GM", 1);
                    }

                    if (isReward)
                    {
                        player.AddExp(expAmount, "GM", 1);
                    }

                    if (isReward)
                    {
                        player.AddGold(goldAmount, "GM", 1);
                    }

                    totalGold += goldAmount;
                    totalExp += expAmount;

                    var ExtItems = SingleComponent<LevelHelper>.Instance.GetExtItems(middleLevel, level);

                    if (ExtItems != null && ExtItems.Count > 0)
                    {
                        foreach (var item in ExtItems)
                        {
                            player.Role.GiveBonus(item.ItemId, (int) item.Amount, "GM");
                        }
                    }

                    level++;
                }
            }

            //年度通行证
            player.RefreshRecordRelative(GlobalAttrRequire.PassLevel);

            var endPassLevel = player.TotalPassLevel;
            if (startPassLevel < 1 && endPassLevel >= 1)
            {
                player.AddUnit(13002, "指引");
            }
            else if (startPassLevel < 5 && endPassLevel >= 5)
            {
                player.AddUnit(92003, "指引");
            }
            else if (startPassLevel < 15 && endPassLevel >= 15)
            {
                var itemId = 40501;
                if (player.GetItemNum(itemId) == 0)
                {
                    player.GiveBonus(itemId, 1, "指引");
                }
            }

            await SingleComponent<UnlockHelper>.Instance.DoUnlock(player, (int)UnlockType.MapLevel);

            await SingleComponent<UnlockHelper>.Instance.DoUnlock(player, (int)UnlockType.Mergeout);

            await SingleComponent<UnlockHelper>.Instance.DoUnlock(player, (int)UnlockType.RaceTower);

            await SingleComponent<UnlockHelper>.Instance.DoUnlock(player, (int)UnlockType.Shock);
        }

        private async ETTask JumpTower(Player player, DData args)
        {
            int level = args.QueryInt("level", 0);
            bool isReward = args.QueryBoolean("isReward", false);
            await JumpTower(player, level, isReward);
        }

        public static async ETTask JumpTower(Player player, int level, bool isReward = false)
        {
            if (isReward)
            {
                int curLv = player.Role.Profile.TowerLevel;
                if (level > curLv)
                {
                    for (int i = curLv; i < level; i++)
                    {
                        TowerBonus(player, i);
                    }
                }
            }

            player.Profile.SetTowerLevel(level);

            await Api.Rank.TryInsertAsync(player.Role, RankConfig.Tower, level - 1);
        }

        private static void TowerBonus(Player player, int level)
        {
            int goldAmount = SingleComponent<LevelHelper>.Instance.GetTowerRewardNum(CommonConfig.TowerBattleGold, level);
            int dustAmount = SingleComponent<LevelHelper>.Instance.GetTowerRewardNum(CommonConfig.TowerBattleDust, level);
            int unitExp = SingleComponent<LevelHelper>.Instance.GetTowerRewardNum(CommonConfig.TowerBattleUnitExp, level);

            //金币奖励
            if (goldAmount > 0)
            {
                player.AddGold(goldAmount, "黑潮之路");
            }

            //粉尘奖励
            if (dustAmount > 0)
            {
                player.GiveBonus(1239, dustAmount, "黑潮之路");
            }

            //经验
            if (unitExp > 0)
            {
                player.AddUnitExp(unitExp, "黑潮之路");
            }

            //攻塔
            var levelType = 50000;
            var config = SingleComponent<LevelHelper>.Instance.GetLevel(levelType, level);
            for (int i = 0; i < config.Detail.Length; i++)
            {
                var detail = SingleComponent<LevelHelper>.Instance.GetDetail(levelType, config.Detail[i]);
                if (detail != null && detail.IsTeam)
                {
                    player.AddGlobalAttrRecord(GlobalAttrRequire.DestoryTower, 1);
                    break;
                }
            }
        }

        private async ETTask JumpRaceTower(Player player, DData args)
        {
            int race = args.QueryInt("race", 0);
            int level = args.QueryInt("level", 0);
            bool isReward = args.QueryBoolean("isReward", false);
            if (level <= 0 || !CommonConfig.RaceTowerOpenRaces.Contains(race))
            {
                return;
            }

            var config = SingleComponent<LevelHelper>.Instance.GetLevel((int) LevelType.RaceTower1 + (race - 1) * 1000, level);

            if (config == null)
            {
                return;
            }

            if (isReward)
            {
                var jumpRecord = player.GetRecord((int) RecordKind.RacingTower, race) + 1;

                if (level > jumpRecord)
                {
                    for (int i = jumpRecord; i < level; i++)
                    {
                        var Info = SingleComponent<LevelHelper>.Instance.GetLevelBouns((LevelType) ((int) LevelType.RaceTower1 + (race - 1) * 1000), i);
                        if (Info != null)
                        {
                            player.AddGold(Info.Gold, "势力塔");
                            player.AddDiamond(Info.Diamond, "势力塔");
                            player.AddUnitExp(Info.UnitExp, "势力塔");
                            var bonusInfo = Info.GetBonusInfos();
                            player.GiveBonus(bonusInfo, "势力塔");
                        }
                    }
                }
            }

            level -= 1;
            player.SetRecord(RecordKind.RacingTower, race, level);

            await Api.Rank.TryInsertAsync(player.Role, RankConfig.RaceTower1 + race - 1, level);
        }

        public static void UnlockShape(Player player)
        {
            foreach (var config in ShapesConfigCategory.Instance.Values)
            {
                player.ShapeContainer.AddShape(config.Id);
            }
        }

        private async ETTask UnlockSystem(Player player, DData args)
        {
            var id = args.QueryInt("id", 0);
            var array = args.QueryIntList("array", false) ?? new List<int>() {id};

            for (int i = 0; i < array.Count; i++)
            {
                await player.UnlockSystem(array[i], true);
            }
        }

        private void SetVipLevel(Role role, DData args)
        {
            var maxLv = AdventureConfigCategory.Instance.MaxId;
            var level = Math.Min(maxLv, args.QueryInt("level", 0));

            var config = AdventureConfigCategory.Instance.Get(level);
            if (config == null)
            {
                role.Charge.Exp = 0;
                role.Charge.Level = 0;
                role.FixPlayerAttrs();

                var a = role.GetActivity(15);
                if (a == null)
                {
                    return;
                }

                a.ClearProgress();
                return;
            }

            role.Charge.Exp = 0;
            role.Charge.Level = 0;
            role.FixPlayerAttrs();
            role.AddAdventureExp(config.Exp, "GM");

            var act = role.GetActivity(15);
            if (act == null)
            {
                return;
            }

            act.ClearProgress();
        }

        private void SetScoreDraw(Player player, DData args)
        {
            var accu = args.QueryInt("accu", 0);
            if (args.ContainsKey("accu"))
            {
                player.DrawInfo.AccuScore = accu;
            }
        }

        private void SetRelicAccuDraw(Player player, DData args)
        {
            var accu = args.QueryInt("accu", 0);
            var maxCount = RelicDrawAccuConfigCategory.Instance.GetMax().Count;
            var accuIndex = accu / maxCount;
            player.SetRecord(RecordKind.RelicAccuDrawIndex, accuIndex);
            player.SetRecord(RecordKind.RelicAccuDrawTimes, accu);
            player.Profile.RelicDrawAccuRec = 0;
        }

        private void TryGenerateTasks(Player player, DData args)
        {
            int num = args.QueryInt("num", 0);
            for (int i = 0; i < num; i++)
            {
                player.Daily.RewardBoardRefreshTimes++;
                player.RewardBoard.GenerateTasks();
            }
        }

        private async ETTask GodFallGm(int num)
        {
            var play = PlayServiceSystem.GetHandler(SingleComponent<PlayServiceComponent>.Instance, PlayServiceType.GodFall) as GodFallServiceProxy;
            var memberCount = 0;
            var times = 0;
            var count = 0;
            while (true)
            {
                var rank = await Api.Rank.QueryRecordsAsync(RankConfig.AreaGodFall, PlayServiceType.GodFall, times * 800 + 1, 800);
                if (rank != null)
                {
                    count += rank.Length;
                    foreach (var r in rank)
                    {
                        var p = await SingleComponent<PlayerComponent>.Instance.GetOrLoad(RadixHelper.UID(r.Guid));
                        if (p != null)
                        {
                            if (p.Level >= 80)
                            {
                                p.SendAction
                                (
                                    async (role) =>
                                    {
                                        role.GodFallInfo.JoinTime = 0;
                                        await play.JoinArea(role);
                                    },
                                    "GodFallGmJoin"
                                );
                                memberCount++;
                                
                                if (num != 0 && memberCount >= num) break;
                            }
                        }
                    }
                    
                    if (num != 0 && memberCount >= num) break;
                }

                if (rank == null || rank.Length < 800) break;
                
                times++;
            }

            Log.Error($"神陨自动参加GM命令处理完成，共处理玩家数量：{memberCount}");
        }

        public override async ETTask<DData> ProcessZone(DData args)
        {
            if (args.QueryString("type", null) == "reset_dailyboss")
            {
                await ZoneDailyBossComponentSystem.ResetAsync(SingleComponent<ZoneDailyBossComponent>.Instance);
            }

            return ResponseUtil.Success;
        }

        private void PostZoneDists(DData args)
        {
            DebugComponentSystem.PostZoneDists(SingleComponent<DebugComponent>.Instance, nameof(role_oper), args);
        }

        public override async ETTask<DData> ProcessDist(DData args)
        {
            if (args.QueryString("type", null) == "godfallgmarea")
            {
                GodFallGm(args.QueryInt("num", 0)).Coroutine();
            }
            else
            {
                Log.Error($"{nameof(role_oper)}.{nameof(ProcessDist)}未支持指令：{args.Query("type")}");
            }

            return await ResponseUtil.SuccessTask();
        }
    }
}
