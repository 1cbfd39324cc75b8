/*
 * Static helpers that send battle requests to a separate battle server, check the results it
 * returns against what the client reported, and supply small battle utilities. StartJumpBattle and
 * both QueryBattle overloads go through QueryBattleAuto or straight to SendBattle. SendBattle
 * picks a session with GetSession, retries only on maintenance errors, and for Direct checks hands
 * the reply to ResponseBattle. ResponseBattle flattens the server's checkData with DealCheckData
 * and compares damage, step, win flag and end seed. The rest are independent converters for teams,
 * damage totals, tactics flags, frame timing and scaling values that work on fixed-point tables.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using ETModel;

namespace ETHotfix
{
    public static class BattleHelper
    {
        public const int MaxRunTime = 300;
        /// <summary>
        /// Display names used by GetBattleName for log lines; a BattleType missing from this map is
        /// logged under its enum name instead.
        /// </summary>
        private static readonly Dictionary<BattleType, string> s_BattleTypeNameMap = new Dictionary<BattleType, string>
        {
            {BattleType.Temp, "临时展示"},
            {BattleType.None, "无"},
            {BattleType.Normal, "主线"},
            {BattleType.Ladder, "竞技场"},
            {BattleType.Abyss, "深渊裂隙"},
            {BattleType.Tower, "黑潮之路"},
            {BattleType.SecretMap, "秘境"},
            {BattleType.DailyBoss, "魔物入侵"},
            {BattleType.RaceTower, "联合作战"},
            {BattleType.Lode, "矿脉挑战"},
            {BattleType.Trial, "试炼山谷"},
            {BattleType.ThemeHero, "活动英雄副本"},
            {BattleType.ExercisePve, "战斗演武pve"},
            {BattleType.ExercisePvp, "战斗演武pvp"},
            {BattleType.LegionBoss, "军团Boss"},
            {BattleType.LodeBoss, "矿脉Boss"},
            {BattleType.Duel, "切磋"},
            {BattleType.LegionWar, "军团战"},
            {BattleType.LegionWarRaid, "军团战突袭"},
            {BattleType.Tohno, "远野之战"},

            {BattleType.KuroshioJoy, "七天乐黑潮挑战"},
            {BattleType.Kuroshio, "黑潮挑战"},
            {BattleType.CarnivalDungeon, "活动小丑大作战"},
            {BattleType.CarnivalDungeonBoss, "活动小丑大作战Boss"},
            {BattleType.DiamondAdv, "钻石冒险"},
            {BattleType.CastlePeak, "城堡顶峰"},
            {BattleType.ZoneDan, "区服段位"},
            {BattleType.CastleTrainCamp, "城堡训练营"},
            {BattleType.ThemeDisplay, "且试身手"},
            {BattleType.RallyMatch, "拉力赛擂台"},
            {BattleType.GodRegion, "跨服神域"},
            {BattleType.HomeGuard, "家园守卫战"},
            {BattleType.DiceMapPvp, "骰子玩法战斗"},
            {BattleType.TrialTowerSingle, "试炼塔单人"},
            {BattleType.TrialTowerAll, "试炼塔"},
            {BattleType.TohnoTower,"原野版黑潮"},
            {BattleType.ZoneCup ,"跨服巅峰王者战"},
            {BattleType.ThemeHeroPVP ,"活动英雄副本pvp"},
            {BattleType.ThemeBoss, "活动Boss"},
            {BattleType.GloryJourney, "荣耀征途"},
            {BattleType.Rift, "时空裂隙"},
            {BattleType.BossRise, "Boss连战"},
            {BattleType.PvPDisplay, "PVP展示"},
            {BattleType.PvEDisplay, "PVE展示"},
            {BattleType.HeroPoetry, "英雄诗篇"},
            {BattleType.LegionCup, "军团争霸赛"},
            {BattleType.MultiplePve, "多人PVE"},
            {BattleType.Challenge, "挑战之境"},
            {BattleType.ChallengeSingle, "挑战之境单人"},
            {BattleType.HolyVault, "圣物宝库"},
            {BattleType.GodFall, "神陨"},
            {BattleType.Maze, "迷宫"},
            {BattleType.JobTrial, "职业试炼"},
            {BattleType.BossRelay, "Boss车轮战"},
            {BattleType.ZoneDestinyArena, "天命猎场"},
            {BattleType.ZoneDestinyArenaCup, "天命猎场投票"},
            {BattleType.VoidClash, "魔渊鏖战"},
                
            {BattleType.Test, "测试战斗"},
            {BattleType.PlayerTest, "玩家对战测试"},
            {BattleType.Display, "展示"},
            {BattleType.DpsTest, "Dps测试"},
            {BattleType.Explore, "探索"},
        };
        
        private const int BATTLE_MAINTAIN_WAIT_TIME = 15000; // 战斗服维护时重试等待时间(ms)
        /// <summary>
        /// Only used through GetMaxRetryCount, so every battle type other than GodFall gets zero
        /// retries.
        /// </summary>
        private const int MAX_RETRY_COUNT = 5; // 战斗服维护时最大重试次数

        /// <summary>
        /// Runs a Battle-kind check with the player's stored team and turns the reply into a battle
        /// log entry. Returns the error DData on failure and null on success; on success the result
        /// is delivered through response.
        /// </summary>
        public static async ETTask<DData> StartJumpBattle(BattleType battleType, Player player, DData args, DData response)
        {
            DData teamDb = player.GetBattleTeam(battleType);
            args.Set("team", teamDb);
            // Forcing BattleCheckKind.Battle means the battle is simulated on the battle server
            // and QueryBattle turns a null reply into Battle_Error, so temp is never null here.
            DData temp = await BattleHelper.QueryBattle(battleType, player, args, BattleCheckKind.Battle);//jump
            if (!ErrType.IsSuccess(temp))
            {
                return temp;
            }
            DData logDb = temp.QueryData("logDb");
            // Sets the client version to the server version reported by the battle server, so a
            // later version comparison on this log treats them as equal.
            logDb.SetLong("cbv", logDb.QueryLong("sbv", 0));
            logDb.SetBoolean("isStart", true);
            player.AddBattleLog(battleType, logDb);
            DData resultDb = temp.QueryData("resultDb");
            response.Set("resultDb", resultDb);

            if (temp.ContainsKey("logIndex"))
            {
                resultDb.SetString("logIndex", temp.QueryString("logIndex", null));
            }

            return null;
        }

        /// <summary>
        /// Decides whether a battle is sent for checking and builds the DData returned to the
        /// caller. GM requests skip the battle server. Failures remove the player's current battle
        /// of this type. It returns null only for GM requests, or for None or Lazy checks when the
        /// args report no need for a log.
        /// </summary>
        public static async ETTask<DData> QueryBattleAuto(BattleType battleType, Player player, DData args,
            BattleCheckKind battleCheckKind = BattleCheckKind.Default)
        {
            bool gm = args.QueryBoolean("gm");
            if (gm && DebugComponentSystem.UnAvalibleGM(SingleComponent<DebugComponent>.Instance))
            {
                return ResponseUtil.CommonError("Battle_Error");
            }

            DData retunResult = null;
            BaseBattleArgs battleArgs = BaseBattleArgs.Create(battleType, player, args);
            // Default is a placeholder that is replaced by the kind chosen by the battle args for
            // this type.
            if (battleCheckKind == BattleCheckKind.Default)
            {
                battleCheckKind = battleArgs.GetBattleCheckKind();
            }

            if (!gm && battleCheckKind != BattleCheckKind.None)
            {
                //请求战斗
                DData recordDb = battleArgs.GetBattleRecordDb(true);
                // For Lazy the request is only posted, so temp comes back null and the record
                // built below is used instead.
                DData temp = await SendBattle(battleType, battleCheckKind, recordDb);
                if (temp != null && !ErrType.IsSuccess(temp))
                {
                    // Battle_Check_Error is produced by ResponseBattle, which only runs for Direct
                    // checks, so a win mismatch there counts as a cheat; Battle-kind failures
                    // never do.
                    if (battleCheckKind != BattleCheckKind.Battle && ErrType.GetErrorDesc(temp) == "Battle_Check_Error")
                    {
                        player.Profile.AddCheatCount(1);
                    }
                    player.RemoveBattle(battleType);
                    return temp;
                }
                retunResult = temp;
            }

            if (retunResult == null && battleArgs.NeedLog)
            {
                // When nothing was sent or the Lazy post gave no reply, the locally built record
                // (argument false) serves as the log.
                retunResult = battleArgs.GetBattleRecordDb(false);
            }

            if (retunResult != null)
            {
                DData tDb = retunResult;
                // A reply may wrap its log under "logDb"; flags are written onto that inner log
                // when present, otherwise onto the root.
                if (tDb.ContainsKey("logDb"))
                {
                    tDb = tDb.QueryData("logDb");
                }

                if (battleCheckKind != BattleCheckKind.Battle)
                {
                    //战斗要更新客户端 推荐 推荐的时候战斗映像是自己的
                    tDb.SetLong("cbv", args.QueryLong("cbv", 0));
                }

                if (gm)
                {
                    tDb.SetBoolean("gm", true);
                }

                if (battleArgs.IsPure)
                {
                    tDb.SetBoolean("isPure", true);
                }
            }

            // Battle and Direct checks must yield a reply; a null here becomes an error. Lazy and
            // None may legitimately return null.
            if (retunResult == null && !gm && battleCheckKind != BattleCheckKind.None && battleCheckKind != BattleCheckKind.Lazy)
            {
                return ResponseUtil.CommonError("Battle_Error");
            }

            return retunResult;
        }

        /// <summary>
        /// Same as QueryBattleAuto, but a null result becomes Battle_Error, so callers always get a
        /// non-null DData.
        /// </summary>
        public static async ETTask<DData> QueryBattle(BattleType battleType, Player player, DData args,
            BattleCheckKind battleCheckKind = BattleCheckKind.Default)
        {
            DData db = await QueryBattleAuto(battleType, player, args, battleCheckKind);
            if (db == null)
            {
                return ResponseUtil.CommonError("Battle_Error");
            }
            return db;
        }
        
        /// <summary>
        /// Player-less variant: always a Battle-kind check, and the caller's cbv is always stamped
        /// onto the returned log. A null reply is passed through as null.
        /// </summary>
        public static async ETTask<DData> QueryBattle(BattleType battleType, DData args)
        {
            DData resultDb = null;
            DData logDb = BaseBattleArgs.Create(battleType, null, args).GetBattleRecordDb(true);
            DData temp = await SendBattle(battleType, BattleCheckKind.Battle, logDb);
            if (temp != null && !ErrType.IsSuccess(temp))
            {
                return temp;
            }

            resultDb = temp;
            if (resultDb != null)
            {
                DData data = resultDb;
                if (data.ContainsKey("logDb"))
                {
                    data = data.QueryData("logDb");
                }
                data.SetLong("cbv", args.QueryLong("cbv", 0));
            }

            return resultDb;
        }

        #region 检查的回合制战斗
        /// <summary>
        /// Sends the record to the battle server according to the check kind. Any kind other than
        /// Lazy, Battle or Direct sends nothing and returns null. A record without a non-empty
        /// "team" is rejected before anything is sent.
        /// </summary>
        private static async ETTask<DData> SendBattle(BattleType battleType, BattleCheckKind battleCheckKind, DData args)
        {
            DData team = args.QueryData("team");
            if (team == null || team.Count == 0)
            {
                return ResponseUtil.CommonError("Battle_Error");
            }

            // The kind travels inside args so the battle server knows which check to perform.
            args.SetInt("checkKind", (int)battleCheckKind);
            // Example: for GodFall the limit is 5, so a run of Battle_Maintain replies gives up to
            // 6 sends with 15 s waits between them; for other types the first reply is always
            // final.
            int maxRetryCount = GetMaxRetryCount(battleType);
            DData temp = null;
            switch (battleCheckKind)
            {
                case BattleCheckKind.Lazy:
                    //同步发给战斗服
                    // ReSharper disable once RedundantAssignment
                    InnerCommand.Post(GetSession(battleType), InnerOpcode.C2B_StartBattle, args);
                    break;
                case BattleCheckKind.Battle:
                    // ReSharper disable once RedundantAssignment
                    int retryCount = 0;
                    // The loop exits on any reply whose error text is not Battle_Maintain,
                    // including success. GetSession is called on every pass, so a GodFall retry
                    // goes through Polling() again.
                    while (true)
                    {
                        temp = await InnerCommand.Send(GetSession(battleType), InnerOpcode.C2B_StartBattle, args);
                        // 只有GodFall允许重试
                        if (retryCount >= maxRetryCount || ErrType.GetErrorDesc(temp) != "Battle_Maintain")
                        {
                            break;
                        }
                        Log.Warning($"[{GetBattleName(battleType)}] 战斗服维护中，{BATTLE_MAINTAIN_WAIT_TIME}ms后重试，当前重试次数: {retryCount + 1}/{maxRetryCount}");
                        await TimerComponent.Instance.WaitAsync(15000);
                        retryCount++;
                    }
                    break;
                case BattleCheckKind.Direct:
                    // ReSharper disable once RedundantAssignment
                    int retry = 0;
                    // Same retry rule as the Battle case; only the handling of the reply after the
                    // loop differs.
                    while (true)
                    {
                        temp = await InnerCommand.Send(GetSession(battleType), InnerOpcode.C2B_StartBattle, args);
                        // 只有GodFall允许重试
                        if (retry >= maxRetryCount || ErrType.GetErrorDesc(temp) != "Battle_Maintain")
                        {
                            break;
                        }
                        Log.Warning($"[{GetBattleName(battleType)}] 战斗服维护中，{BATTLE_MAINTAIN_WAIT_TIME}ms后重试，当前重试次数: {retry + 1}/{maxRetryCount}");
                        await TimerComponent.Instance.WaitAsync(15000);
                        retry++;
                    }
                    break;
            }

            DData logDb = null;
            //检查基于战斗，检查已经直接出结果
            if (battleCheckKind == BattleCheckKind.Battle)
            {
                // For Battle checks the server's own simulation is the result, so only its
                // checkData is flattened for later comparison.
                logDb = temp.QueryData("logDb");
                DealCheckData(logDb);
            }
            else if (battleCheckKind == BattleCheckKind.Direct)
            {
                logDb = temp.QueryData("logDb");
                // For Direct checks the reply is attached to args as "response", and
                // ResponseBattle compares it with what the client claimed. temp is replaced with
                // that outcome, which can be a Battle_Check_Error or Battle_Check_Version error.
                args.SetData("response", temp);
                temp = await ResponseBattle(args);
            }

            if (logDb != null)
            {
                bool isReplay = logDb.QueryBoolean("IsReplay");
                if (isReplay)
                {
                    //保存回放数据
                    var log = BattleLogDataSystem.AddLog(SingleComponent<BattleLogDataComponent>.Instance, logDb);
                    if (log != null)
                    {
                        // The null-conditional chain covers a temp that is an error response
                        // without a "resultDb".
                        temp?.QueryData("resultDb")?.SetString("logIndex", log.Index);
                    }
                }
            }

            return temp;
        }

        /// <summary>
        /// 5 retries for GodFall, 0 for every other type.
        /// </summary>
        private static int GetMaxRetryCount(BattleType battleType)
        {
            return battleType == BattleType.GodFall ? MAX_RETRY_COUNT : 0;
        }

        /// <summary>
        /// GodFall uses the battle server config returned by Polling() on each call. Every other
        /// type uses the single configured battle server.
        /// </summary>
        public static Session GetSession(BattleType battleType)
        {
            BattleServerConfig battleServerConfig = null;
            if (battleType == BattleType.GodFall)
            {
                battleServerConfig = BattleServerConfigCategory.Instance.Polling();
            }
            else
            {
                battleServerConfig = App.Config.BattleServer;
            }
            return App.GetSession(battleServerConfig.InnerIPPort);
        }

        /// <summary>
        /// Runs a battle to completion on the battle-server path. Returns false if an exception was
        /// caught and logged. The removal of the battle id and the battle's EndAction always run,
        /// even on failure.
        /// </summary>
        public static async ETTask<bool> RunBattle( BaseBattleField battle, int level = 0, Action<BaseBattleField> overAction = null, Action<bool> action = null)
        {
            long battleId = battle.BattleId;
            bool result = true;
            // EndAction is taken and cleared before the run, so it is invoked once from the
            // finally block and not again through BattleInfo.
            Action endAction = battle.BattleInfo.EndAction;
            battle.BattleInfo.EndAction = null;
            BattleMgr battleMgr = battle.GetParent<BattleMgr>();
            try
            {
                // A level of 0 means the caller has no override, so the battle's own configured
                // level is used.
                if (level == 0)
                {
                    level = battle.BattleInfo.Level;
                }

                // Entering and then running must happen in this order inside the executor; an
                // exception from either lands in the catch below.
                await Executor.I.Wait<Task>(async () =>
                {
                    await battle.EnterBattle(level, true);
                    await battle.BattleInfo.RunBattleServer(overAction);
                }, "RunBattle");
            }
            catch (Exception e)
            {
                ETModel.Log.Error(e);
                result = false;
            }
            finally
            {
                battleMgr?.RemoveBattleId(battleId);
                endAction?.Invoke();
            }

            // Called after cleanup has finished, with false when the run threw.
            action?.Invoke(result);
            return result;
        }

        //处理战斗结果
        public static async ETTask<DData> ResponseBattle(DData args)
        {
            if (args == null)
            {
                return null;
            }
            DData temp = args.QueryData("response");
            // The reply is removed from args so the args dumped into the log lines below do not
            // carry it.
            args.Remove("response");
            string guid = args.QueryString("guid");
            long cVersion = args.QueryLong("cbv");
            long sVersion = args.QueryLong("sbv");
            BattleType battleType = (BattleType) args.QueryInt("type");
            string name = await Api.Figure.GetNameAsync(guid) ?? "未知";
            if (!ErrType.IsSuccess(temp))
            {
                Log.Error(
                    $"[{name}-{guid}] [{GetBattleName(battleType)}] 服务端-v{sVersion}战斗 [{(args.QueryBoolean("iswin") ? "胜利" : "失败")}]，战斗出错：{ErrType.GetErrorDesc(temp)}，请检查\n{args}");
            }
            else
            {
                // Moves the server's checkData into checkDamage and checkStep on the reply before
                // they are read below.
                DealCheckData(temp);
                // Mismatches are only logged when the client version equals the server version.
                bool versionRight = cVersion == sVersion;
                switch (battleType)
                {
                    case BattleType.DailyBoss:
                    case BattleType.LegionBoss:
                    case BattleType.KuroshioJoy:
                    case BattleType.Kuroshio:
                    case BattleType.CarnivalDungeonBoss:
                    case BattleType.BossRise:
                    case BattleType.BossRelay:
                        //Boss特别判断
                        DData fillDb = args.QueryData("fill");
                        // Example: fill damage 5000 against checkDamage 4800 with matching
                        // versions writes an error log, and the method still returns the reply.
                        long serverDamage = fillDb.QueryLong("damage");
                        long tempDamage = temp.QueryLong("checkDamage");
                        bool isOk = serverDamage == tempDamage;
                        string stepString = string.Empty;
                        if (battleType == BattleType.DailyBoss)
                        {
                            int serverStep = fillDb.QueryInt("step");
                            int tempStep = temp.QueryInt("checkStep");
                            isOk = isOk && serverStep == tempStep;
                            stepString += $" 阶段：[c:{serverStep}|s:{tempStep}]";
                        }

                        if (serverDamage != tempDamage)
                        {
                            if (versionRight)
                            {
                                Log.Error(
                                    $"[{name}-{guid}] [{GetBattleName(battleType)}] 服务端-v{sVersion}战斗 伤害：[c:{serverDamage}|s:{tempDamage}] {stepString} ，疑似存在作弊情况，请检查\n{args}");
                            }
                        }

                        break;
                    default:
                        // Other battles compare the win flag and the final random seed. A
                        // seed-only mismatch is logged but not rejected.
                        bool serverIsWin = args.QueryBoolean("iswin");
                        long fSeed = args.QueryLong("fseed");
                        bool tempIsWin = temp.QueryBoolean("iswin");
                        long tempSeed = temp.QueryLong("fseed");
                        if (serverIsWin != tempIsWin || fSeed != tempSeed)
                        {
                            // The reply's checklv is used for the log when it is non-zero;
                            // otherwise the client's value is used.
                            int checklv = temp.QueryInt("checklv");
                            if (checklv == 0)
                            {
                                checklv = args.QueryInt("checklv");
                            }

                            if (versionRight)
                            {
                                Log.Error(
                                    $"[{name}-{guid}] [{GetBattleName(battleType)}-{checklv}] 服务端-v{sVersion}战斗 结果[c:{(serverIsWin ? "胜" : "败")}|s:{(tempIsWin ? "胜" : "败")}] 结束随机种子：[c:{fSeed}|s:{tempSeed}]，疑似存在作弊情况，请检查\n{args}");
                            }

                            // A different win flag rejects the result unless stress mode is on.
                            // The error text is Battle_Check_Error when versions match and
                            // Battle_Check_Version when they differ.
                            if (serverIsWin != tempIsWin && !App.Options.IsStressMode)
                            {
                                return ResponseUtil.CommonError(versionRight ? "Battle_Check_Error" : "Battle_Check_Version");
                            }
                        }

                        break;
                }
            }

            return temp;
        }

        /// <summary>
        /// Flattens an optional "checkData" entry into top-level fields and removes it. Only
        /// positive values are written, so with damage 1200 and step 0 the result gets checkDamage
        /// = 1200 and no checkStep. Null input or a missing key leaves the data unchanged.
        /// </summary>
        public static void DealCheckData(DData temp)
        {
            const string tempKey = "checkData";
            if (temp == null || !temp.ContainsKey(tempKey))
            {
                return;
            }

            DData checkData = temp.QueryData(tempKey);
            temp.Remove(tempKey);
            long damage = checkData.QueryLong("damage");
            int step = checkData.QueryInt("step");
            if (step > 0)
            {
                temp.Add("checkStep", step);
            }

            if (damage > 0)
            {
                temp.SetLong("checkDamage", damage);
            }
        }

        /// <summary>
        /// Appends the name of race 1 to 7 to the given prefix; any other race returns the prefix
        /// unchanged.
        /// </summary>
        public static string GetRaceLogType(int race, string type = "")
        {
            switch (race)
            {
                case 1:
                    type += "神圣灵域";
                    break;
                case 2:
                    type += "弥亚城邦";
                    break;
                case 3:
                    type += "自然誓约";
                    break;
                case 4:
                    type += "天空之屿";
                    break;
                case 5:
                    type += "暗影之隙";
                    break;
                case 6:
                    type += "熔铁之盟";
                    break;
                case 7:
                    type += "异界来客";
                    break;
            }

            return type;
        }

        public static string GetRobotName(long actorId)
        {
            return UserNameLibraryCategory.Instance.GetRandomName(actorId);
        }

        /// <summary>
        /// Picks an icon id of 30001 plus an offset drawn from a RandomX obtained for this actorId.
        /// The offset bound is the smaller of 44 and how far the highest id of figure group 1 lies
        /// above 30001.
        /// </summary>
        public static int GetRobotIcon(long actorId)
        {
            using (RandomX random = RandomX.Get(actorId))
            {
                int maxId = FigureItemConfigCategory.Instance.GetMaxId(1) - 30001;
                int bound = UnityEngine.Mathf.Min(44, maxId);
                int num = random.Next(bound);
                return num + 30001;
            }
        }

        /// <summary>
        /// Every robot gets the same frame id, whatever the actorId.
        /// </summary>
        public static int GetRobotFrame(long actorId)
        {
            return 36001;
        }

        //转换为逻辑帧
        public static int Time2Frame(float distTime)
        {
            // The cast truncates before the integer division, so 1.0 s gives 100 / 20 = 5 frames,
            // 0.5 s gives 50 / 20 = 2, and 0.19 s gives 0.
            return (int) (distTime * 100) / 20;
        }

        /// <summary>
        /// Inverse direction at 0.2 s per frame: 5 frames give 1.0 s and 2 frames give 0.4 s.
        /// </summary>
        public static float Frame2Time(int frame)
        {
            return frame * 0.2f;
        }

        /// <summary>
        /// 转换热点数据为阵容数据
        /// </summary>
        /// <param name="teamConfig"></param>
        /// <param name="level">强制使用等级，-1表示使用阵容等级，阵容等级为0时使用其他等级</param>
        /// <returns></returns>
        public static List<DData> ExchangeDb(TeamConfig teamConfig, int level = 0)
        {
            List<DData> teamList = null;
            if (teamConfig != null)
            {
                List<DData> slotList = teamConfig.Other.QueryDataList("SlotInfos", false);
                teamList = new List<DData>();
                if (slotList != null)
                {
                    for (int i = 0; i < slotList.Count; i++)
                    {
                        DData slotDb = new DData();
                        slotDb.CopyDeeply(slotList[i]);
                        teamList.Add(slotDb);
                    }
                }

                // The castle becomes an extra entry in slot 10000. Its level is the argument when
                // that is positive, otherwise the team level.
                if (teamConfig.Castle > 0)
                {
                    //加入城堡
                    DData teamItem = new DData();
                    teamItem.Set("UnitId", teamConfig.Castle);
                    teamItem.Set("Level", level > 0 ? level : teamConfig.Level);
                    teamItem.Set("Slot", 10000);
                    teamList.Add(teamItem);
                }

                // Entries without a level inherit the team level, but only when the team level is
                // positive. Entries that already carry a level keep it.
                for (int i = 0; i < teamList.Count; i++)
                {
                    DData slotDb = teamList[i];
                    if (teamConfig.Level > 0 && slotDb.QueryInt("Level", 0) == 0)
                    {
                        slotDb.Set("Level", teamConfig.Level);
                    }
                }
            }

            return teamList;
        }

        /// <summary>
        /// 刷伤害统计数据
        /// </summary>
        /// <param name="data"></param>
        public static void RefreshDamageDb(DData data)
        {
            if (data.QueryBoolean("init"))
            {
                return;
            }

            data.SetBoolean("init", true);
            List<DamageInfo> self = data.QueryList<DamageInfo>("self", false);
            List<DamageInfo> enemy = data.QueryList<DamageInfo>("enemy", false);
            long maxDamage = 0;
            long maxSuffer = 0;
            long maxCure = 0;
            for (int i = 0; i < self.Count; i++)
            {
                DamageInfo db = self[i];
                if (db.Damage > maxDamage)
                {
                    maxDamage = db.Damage;
                }
                if (db.Suffer > maxSuffer)
                {
                    maxSuffer = db.Suffer;
                }
                if (db.Cure > maxCure)
                {
                    maxCure = db.Cure;
                }
            }
            for (int i = 0; i < enemy.Count; i++)
            {
                DamageInfo db = enemy[i];
                if (db.Damage > maxDamage)
                {
                    maxDamage = db.Damage;
                }
                if (db.Suffer > maxSuffer)
                {
                    maxSuffer = db.Suffer;
                }
                if (db.Cure > maxCure)
                {
                    maxCure = db.Cure;
                }
            }
            data.Set("maxDamage", maxDamage);
            data.Set("maxSuffer", maxSuffer);
            data.Set("maxCure", maxCure);
        }

        #endregion

        #region BattleCamp

        /// <summary>
        /// Player and Enemy swap; any other camp maps to Other.
        /// </summary>
        public static BattleCamp EnemyCamp(this BattleCamp battleCamp)
        {
            switch (battleCamp)
            {
                case BattleCamp.Player:
                    return BattleCamp.Enemy;
                case BattleCamp.Enemy:
                    return BattleCamp.Player;
            }

            return BattleCamp.Other;
        }
        #endregion

        #region 战术神器
        /// <summary>
        /// One flag per TacticsSet value, in the order returned by Enum.GetValues, which sorts by
        /// the underlying value.
        /// </summary>
        public static List<bool> GetTacticsList(PlayerProfile player)
        {
            List<bool> result = new List<bool>();
            foreach (TacticsSet ts in Enum.GetValues(typeof(TacticsSet)))
            {
                result.Add(player.GetTactics((int)ts));
            }
            return result;
        }
        /// <summary>
        /// Parses a comma list such as "1,0,2" into true,false,true. Entries that fail to parse
        /// become 0 and so false. Null or empty input gives an empty list.
        /// </summary>
        public static List<bool> GetTacticsList(string str)
        {
            List<bool> result = new List<bool>();
            if (!string.IsNullOrEmpty(str))
            {
                string[] strArray = str.Split(',');
                foreach (string s in strArray)
                {
                    int.TryParse(s, out var i);
                    result.Add(i == 0 ? false : true);
                }
            }
            return result;
        }
        /// <summary>
        /// Inverse of the string parser: true,false,true becomes "1,0,1". Null or empty input gives
        /// an empty string.
        /// </summary>
        public static string GetTacticsLog(List<bool> list)
        {
            if (list == null || list.Count <= 0)
                return string.Empty;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < list.Count; i++)
            {
                sb.Append($"{(list[i] ? 1 : 0)}");
                if (i != list.Count - 1)
                {
                    sb.Append(",");
                }
            }
            return sb.ToString();
        }
        #endregion

        #region BattleType

        /// <summary>
        /// 获取战斗类型名字
        /// </summary>
        /// <param name="battleType"></param>
        /// <returns></returns>
        public static string GetBattleName(BattleType battleType)
        {
            if (s_BattleTypeNameMap.TryGetValue(battleType, out var cache))
            {
                return cache;
            }

            return battleType.ToString();
        }

        #endregion

        /// <summary>
        /// 获取电荷攀升value值
        /// </summary>
        /// <param name="cur">当前值</param>
        /// <param name="values">key-value序列数组</param>
        /// <returns></returns>
        public static Fix64 GetErosionValue(int cur, Fix64[] values)
        {
            if (values == null || values.Length < 2 || values.Length % 2 != 0)
            {
                return Fix64.zero;
            }
            Fix64 result = Fix64.zero;
            for (int i = values.Length - 1; i >= 0; i -= 2)
            {
                if ((Fix64)cur >= values[i - 1])
                {
                    result = values[i];
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 获取星火value值
        /// </summary>
        /// <param name="stayDay">驻守天数</param>
        /// <param name="values">key-value序列数组</param>
        /// <param name="passCount">跳过的次数，从0开始</param>
        /// <param name="downValue">每次跳过轮次降低万分比</param>
        /// <param name="minValue">保底值</param>
        /// <param name="maxValue">最大值</param>
        /// <param name="initValue">初始值</param>
        /// <returns></returns>
        public static Fix64 GetBlessValue(int stayDay, Fix64[] values, int passCount, Fix64 downValue, Fix64 minValue, Fix64 maxValue, Fix64 initValue)
        {
            if (values == null || values.Length < 2 || values.Length % 2 != 0)
            {
                return Fix64.zero;
            }
            Fix64 result = initValue;
            for (int i = values.Length - 1; i >= 0; i -= 2)
            {
                int key = values[i - 1].int_value;
                Fix64 value = values[i];
                if (stayDay >= key)
                {
                    result += (stayDay - key + 1) * value;
                    stayDay = key - 1;
                }
            }
            if (maxValue > Fix64.zero && result > maxValue)
            {
                result = maxValue;
            }
            // Each pass multiplies by downValue, then keeps one decimal place by scaling by 10,
            // taking int_value and dividing back. A result that falls below a positive minValue
            // drops to zero and the loop stops.
            Fix64 baseValue = Fix64.New(10);
            if (result > Fix64.zero && passCount > 0)
            {
                for (int i = 0; i < passCount; i++)
                {
                    result = result * downValue;
                    result = (result * baseValue).int_value / baseValue;
                    if (minValue > Fix64.zero && result < minValue)
                    {
                        result = Fix64.zero;
                        break;
                    }
                }
            }
            // Also applies the floor when passCount is 0, so a positive minValue above the
            // accumulated result yields zero.
            if (minValue > Fix64.zero && result < minValue)
            {
                result = Fix64.zero;
            }
            return result;
        }
    }
}
