/*
 * Queues battle-check requests and runs them through the battle manager, capping how many battles
 * run at once and logging per-type counts every hour. EnqueueTask either queues a request with an
 * awaitable task (when OpenLimit is on) or runs DoCheck at once. Each Update tick works out free
 * slots from the manager's live battle count and dequeues that many into DoCheck. DoCheck builds
 * the battle field and routes it by battle type to a Do* helper, which sets the chapter and a
 * per-type result callback for DoCommon to run. DoCheck's finally block completes the waiting task
 * and, for lazy checks, posts the response as an inner message.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class BattleServerComponent : SingleComponent<BattleServerComponent>
    {
        /// <summary>
        /// Cap on concurrent battles, compared against BattleMgr.GetBattleCount(); set in Awake or
        /// by SetBattleLimit.
        /// </summary>
        private int m_BattleTaskNum;
        /// <summary>
        /// Number of dequeued checks (isTask true) currently inside DoCheck; Update treats zero as
        /// "nothing in flight" and forces one dequeue.
        /// </summary>
        private int m_InBattleTask;
        private Queue<DData> m_BattleQueue;

        private int m_Hour;
        /// <summary>
        /// Queue length at the last "total concurrent battles" log; reset to 0 by the hour-23
        /// summary.
        /// </summary>
        private int m_RecordCount;
        /// <summary>
        /// Per-battle-type counters and timings, keyed by the request's int "type" value.
        /// </summary>
        private Dictionary<int, BattleServerData> m_SortRecordCount;

        public bool InReload { get; private set; }
        public bool InPause { get; set; }
        public bool OpenLimit { get; set; }

        public void Awake()
        {
            m_BattleQueue = new Queue<DData>();
            // At least 12 slots: 32 cores give 30, 8 cores give 12.
            m_BattleTaskNum = Math.Max(12, Environment.ProcessorCount - 2);
            m_InBattleTask = 0;
            m_RecordCount = 0;
            m_SortRecordCount = new Dictionary<int, BattleServerData>();
            InReload = false;
            OpenLimit = true;
            // Starting hour, so Update can detect the hour rolling over.
            m_Hour = DateMgr.Game.GetHourOfDay();
        }

        protected override void OnDisposed()
        {
            m_BattleQueue = null;
            base.OnDisposed();
        }

        public void Update()
        {
            if (InPause)
                return;

            //变更小时后打印数据
            int currHour = DateMgr.Game.GetHourOfDay();
            // Stats for the hour that just ended are printed before m_Hour moves on, because
            // PrintEx reads m_Hour.
            if (currHour != m_Hour)
            {
                PrintEx(true);
                m_Hour = currHour;
            }

            if (SingleEntity<BattleMgr>.Instance == null)
                return;

            if (m_BattleQueue == null || m_BattleQueue.Count <= 0)
                return;

            //1.通过战斗管理器，当前战斗数量
            int battleCount = SingleEntity<BattleMgr>.Instance.GetBattleCount();
            //2.还剩余需要运行战斗数量
            int taskNum = m_BattleTaskNum - battleCount;
            //!!保证多少运行多少
            if (taskNum <= 0 && m_InBattleTask == 0)
            {
                // When the manager already holds the cap but none of this component's checks are
                // in flight, one is still dequeued so the queue keeps moving; e.g. cap 12, manager
                // count 15, in-flight 0 gives taskNum 1.
                taskNum = 1;
            }

            //3.运行战斗检测
            if (taskNum > 0)
            {
                RefreshTask(taskNum);
            }
        }

        public void SetBattleLimit(int limit)
        {
            // No range check here; with a limit of 0 or below, Update still lets one check through
            // whenever none are in flight.
            m_BattleTaskNum = limit;
        }

        public void Print()
        {
            PrintEx(false);
        }

        private void PrintEx(bool isAuto)
        {
            if (m_SortRecordCount == null || m_SortRecordCount.Count <= 0)
                return;

            //每小时打印结果
            string temp = string.Empty;
            // Snapshot of the counters, reused for both the hourly pass and the full pass.
            var data = new List<BattleServerData>(m_SortRecordCount.Values);
            foreach (var cd in data)
            {
                // Each type reports a line for the given hour; types that return empty are left
                // out of the log.
                var col = cd.RefreshHour(m_Hour);
                if (!string.IsNullOrEmpty(col))
                {
                    temp = temp + "\n" + col;
                }
            }
            if (!string.IsNullOrEmpty(temp))
            {
                Log.Info($"{m_Hour}时内战斗记录：{temp}");
            }

            //早晨全部打印
            if (m_Hour == 23)
            {
                // Runs while m_Hour is 23, which covers Update's rollover from 23 to 0 and a
                // manual Print during hour 23; it logs each type's full summary and resets the
                // concurrency log threshold.
                temp = string.Empty;
                foreach (var cd in data)
                {
                    var col = cd.Print(isAuto);
                    if (!string.IsNullOrEmpty(col))
                    {
                        temp = temp + "\n" + col;
                    }
                }
                if (!string.IsNullOrEmpty(temp))
                {
                    Log.Info("总战斗记录：" + temp);
                }
                m_RecordCount = 0;
            }
        }

        //加入战斗记录
        public void Enqueue(DData data)
        {
            // Besides queuing, this bumps the per-type counter and creates it the first time a
            // type is seen; DoCommon's callback removes the count again.
            m_BattleQueue.Enqueue(data);
            var battleType = data.QueryInt("type");
            if (!m_SortRecordCount.ContainsKey(battleType))
            {
                m_SortRecordCount[battleType] = new BattleServerData((BattleType)battleType, m_Hour);
            }
            m_SortRecordCount[battleType].Add();

            //数量超过记录上线
            if (m_BattleQueue.Count - m_RecordCount >= 10)
            {
                // Logs each time the queue stands 10 or more past the last logged length; e.g.
                // logged at 10, the next log comes at 20.
                m_RecordCount = m_BattleQueue.Count;
                Log.Info($"总同时战斗数量达到: {m_RecordCount}");
            }
        }

        public async ETTask<DData> EnqueueTask(DData data)
        {
            // A null request returns null and is neither queued nor checked.
            if (data == null)
                return null;

            //1.队列模式是，加入战斗结果返回
            if (OpenLimit)
            {
                var task = ETTask<DData>.Create();
                // The task travels inside the request so DoCheck's finally block can complete it;
                // the await resumes only after Update or RefreshTask dequeues the request.
                data.Set("WaitTask", task);
                Enqueue(data);

                var res = await task;
                return res;

            }

            //2.直接进入检测战斗结果
            return await DoCheck(data, false);
        }

        //制造战斗任务
        public void RefreshTask(int count = 0, bool isReload = false)
        {
            if (m_BattleQueue == null)
                return;

            // Count is clamped: above the queue length it becomes the queue length, and zero or
            // below drains everything. With a queue of 5, count 8 gives 5 and count 0 gives 5.
            int queneCount = m_BattleQueue.Count;
            if (queneCount <= 0)
            {
                return;
            }

            if (count > queneCount)
            {
                count = queneCount;
            }
            if (count <= 0)
            {
                count = queneCount;
            }

            if (isReload)
            {
                // InReload is held only for this synchronous loop, so it clears once the checks
                // are started, without waiting for them to finish.
                InReload = true;
            }

            var battleCount = SingleEntity<BattleMgr>.Instance?.GetBattleCount() ?? 0;
            if (isReload && (battleCount > 0 || count > 0))
            {
                Log.Info($"重载中战斗共计 {battleCount} + {count}|{m_BattleQueue.Count} 场");
            }

            while (count > 0 && m_BattleQueue.Count > 0)
            {
                count--;

                var args = m_BattleQueue.Dequeue();
                // Started without awaiting; results come back through the request's WaitTask or
                // the inner message.
                DoCheck(args, true).Coroutine();
            }

            if (isReload)
            {
                InReload = false;
            }
        }

        //战斗检测器
        public async ETTask<DData> DoCheck(DData args, bool isTask)
        {
            // Check kind and battle type are both read from int fields of the request.
            var checkKind = (BattleCheckKind)args.QueryInt("checkKind");
            var battleType = (BattleType)args.QueryInt("type");

            BaseBattleField battleField = null;
            long battleId = 0;
            // Present only on requests queued by EnqueueTask while OpenLimit is on.
            var task = args.Query("WaitTask") as ETTask<DData>;

            DData logDb = null;
            try
            {
                //当前战斗检测数量
                if (isTask)
                    m_InBattleTask++;

                // If this throws, battleField stays null and battleId stays 0 when the catch block
                // removes the battle.
                battleField = SingleEntity<BattleMgr>.Instance.BattleProcess.AnalyzeFullData(args, 0L, true);
                battleId = battleField.BattleId;

                // A test key marks the battle as a benchmark and logs the trailing number as the
                // wave; e.g. key "7" on DailyBoss gives "Benchmark-DailyBoss-7" and wave 7. A
                // non-numeric tail parses to 0.
                if (args.ContainsKey("TestKey"))
                {
                    var testKey = args.QueryString("TestKey");
                    testKey = $"Benchmark-{battleField.BattleType}-{testKey}";
                    battleField.BattleInfo.Other.SetString("IsTest", testKey);

                    int index = testKey.LastIndexOf("-", StringComparison.Ordinal);
                    if (index > 0)
                    {
                        int.TryParse(testKey.Substring(index + 1), out var waveNum);
                        Log.Warning($"第{waveNum}场战斗开始");
                    }
                }

                switch (battleType)
                {
                    case BattleType.DailyBoss:
                        logDb = await DoDailyBoss(battleField, checkKind, args);
                        break;
                    case BattleType.LegionBoss:
                        logDb = await DoLegionBoss(battleField, checkKind, args);
                        break;
                    case BattleType.KuroshioJoy:
                    case BattleType.Kuroshio:
                        logDb = await DoKuroshio(battleField, checkKind, args);
                        break;
                    case BattleType.CarnivalDungeonBoss:
                        logDb = await DoCarnivalDungeonBoss(battleField, checkKind, args);
                        break;
                    case BattleType.TrialTowerSingle:
                    case BattleType.TrialTowerAll:
                        logDb = await DoTrialTower(battleField, checkKind, args);
                        break;
                    case BattleType.ThemeBoss:
                        logDb = await DoThemeBoss(battleField, checkKind, args);
                        break;
                    case BattleType.BossRelay:
                    case BattleType.BossRise:
                        logDb = await DoBossRise(battleField, checkKind, args);
                        break;
                    default:
                        // Types without a dedicated handler use the battle's own chapter and level
                        // and get no extra check data.
                        logDb = await DoCommon(battleField, checkKind, battleField.BattleInfo.Chapter, battleField.BattleInfo.Level);
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Info($"[{battleType}-{checkKind}]战斗报错: {ex}");
                // Any exception becomes a "Battle_Error" response, which is still delivered by the
                // finally block.
                logDb = ResponseUtil.CommonError("Battle_Error");
                SingleEntity<BattleMgr>.Instance.RemoveBattle(battleId);
            }
            finally
            {
                var battleInfo = battleField?.BattleInfo;
                // EndAction runs at most once, because it is cleared after the call, and is
                // skipped if the battle info is already disposed.
                if (battleInfo is { IsDisposed: false } && battleInfo.EndAction != null)
                {
                    battleInfo.EndAction.Invoke();
                    battleInfo.EndAction = null;
                }

                //tick检测
                if (isTask)
                {
                    // Decremented only for isTask, matching the increment above.
                    m_InBattleTask--;

                    //缓冲检测结束后返回调用内部消息
                    if (checkKind == BattleCheckKind.Lazy)
                    {
                        // Lazy checks also get their response attached to the original request and
                        // posted to the "dist" target as command 7009, in addition to completing
                        // any WaitTask.
                        args.SetData("response", logDb);
                        InnerCommand.Post(args.QueryInt("dist"), 7009, args);
                    }
                }

                // Completes the awaiting EnqueueTask on success and on error alike.
                task?.SetResult(logDb);
            }
            
            return logDb;
        }

        /// <summary>
        /// 日常Boss
        /// </summary>
        private async ETTask<DData> DoDailyBoss(BaseBattleField battleField, BattleCheckKind checkKind, DData args)
        {
            Action<BaseBattleField, DData> resAction = (temp, logDb) =>
            {
                DData checkData = new DData();
                // Reports Step - 1 for a daily-boss field and 0 for any other field; chapter and
                // level are forced to 1.
                checkData.SetInt("step", temp is DailyBossBattleField info ? info.Step - 1 : 0);
                checkData.SetLong("damage", temp.DamageCount.TotalUnitDamage);
                logDb.SetData("checkData", checkData);
            };

            return await DoCommon(battleField, checkKind, 1, 1, resAction);
        }

        /// <summary>
        /// 主题Boss
        /// </summary>
        private async ETTask<DData> DoThemeBoss(BaseBattleField battleField, BattleCheckKind checkKind, DData args)
        {
            Action<BaseBattleField, DData> resAction = (temp, logDb) =>
            {
                DData checkData = new DData();
                // Same step rule as the daily boss, applied to ThemeBossBattleField.
                checkData.SetInt("step", temp is ThemeBossBattleField info ? info.Step - 1 : 0);
                checkData.SetLong("damage", temp.DamageCount.TotalUnitDamage);
                logDb.SetData("checkData", checkData);
            };

            return await DoCommon(battleField, checkKind, 1, 1, resAction);
        }

        /// <summary>
        /// 军团Boss
        /// </summary>
        private async ETTask<DData> DoLegionBoss(BaseBattleField battleField, BattleCheckKind checkKind, DData args)
        {
            Action<BaseBattleField, DData> resAction = (temp, logDb) =>
            {
                DData checkData = new DData();
                // Only total damage is reported; chapter and level are forced to 1.
                checkData.SetLong("damage", temp.DamageCount.TotalUnitDamage);
                logDb.SetData("checkData", checkData);
            };

            return await DoCommon(battleField, checkKind, 1, 1, resAction);
        }

        /// <summary>
        /// 黑潮
        /// </summary>
        private async ETTask<DData> DoKuroshio(BaseBattleField battleField, BattleCheckKind checkKind, DData args)
        {
            Action<BaseBattleField, DData> resAction = (temp, logDb) =>
            {
                DData checkData = new DData();
                // Covers both the KuroshioJoy and Kuroshio types; only total damage is reported.
                checkData.SetLong("damage", temp.DamageCount.TotalUnitDamage);
                logDb.SetData("checkData", checkData);
            };

            return await DoCommon(battleField, checkKind, 1, 1, resAction);
        }

        /// <summary>
        /// 嘉年华boss
        /// </summary>
        private async ETTask<DData> DoCarnivalDungeonBoss(BaseBattleField battleField, BattleCheckKind checkKind, DData args)
        {
            Action<BaseBattleField, DData> resAction = (temp, logDb) =>
            {
                DData checkData = new DData();
                checkData.SetLong("damage", temp.DamageCount.TotalUnitDamage);
                logDb.SetData("checkData", checkData);
            };

            // Fixed chapter, with the battle's own level.
            return await DoCommon(battleField, checkKind, 91000, battleField.BattleInfo.Level, resAction);
        }

        /// <summary>
        /// 试炼之塔
        /// </summary>
        private async ETTask<DData> DoTrialTower(BaseBattleField battleField, BattleCheckKind checkKind, DData args)
        {
            Action<BaseBattleField, DData> resAction = (temp, logDb) =>
            {
                // Casts the captured battleField rather than the callback argument; the result
                // goes under "trialTower" instead of "checkData".
                var fieldTemp = battleField as TrialTowerSingleBattleField;
                DData checkData = new DData(
                    "PvpEnmeyWave", fieldTemp.PvpEnmeyWave,
                    "PvpMyMaxWave", fieldTemp.PvpMyMaxWave,
                    "PvpMyWave", fieldTemp.PvpMyWave,
                    "teamcache", fieldTemp.GetTeamCache(false),
                    "eteamcache", battleField.IsWin ? null : fieldTemp.GetTeamCache(true),
                    "Shape", fieldTemp.PlayerTeam.Shape);
                logDb.SetData("trialTower", checkData);
            };

            return await DoCommon(battleField, checkKind, battleField.BattleInfo.Chapter, battleField.BattleInfo.Level, resAction);
        }

        /// <summary>
        /// Boss拉力赛
        /// </summary>
        private async ETTask<DData> DoBossRise(BaseBattleField battleField, BattleCheckKind checkKind, DData args)
        {
            Action<BaseBattleField, DData> resAction = (temp, logDb) =>
            {
                DData checkData = new DData();
                // Damage comes from the GetTotalUnitDamage() method rather than the
                // TotalUnitDamage property used by the other handlers; this handler covers
                // BossRelay and BossRise.
                checkData.SetLong("damage", temp.DamageCount.GetTotalUnitDamage());
                logDb.SetData("checkData", checkData);
            };

            return await DoCommon(battleField, checkKind, 1, 1, resAction);
        }

        /// <summary>
        /// 常规检测
        /// </summary>
        private async ETTask<DData> DoCommon(BaseBattleField battleField, BattleCheckKind checkKind, int chapter = 1, int lv = 1, Action<BaseBattleField, DData> resAction = null)
        {
            DData logDb = null;
            var battleType = (int)battleField.BattleType;
            long startTime = DateMgr.Game.GetMillisecond();
            // Chapter is written onto the battle info before running, while the level is passed to
            // RunBattle and echoed back as "checklv".
            battleField.BattleInfo.Chapter = chapter;

            // The callback fills the captured logDb when the battle ends; if RunBattle reports
            // failure, whatever the callback set is replaced with an error.
            var success = await BattleHelper.RunBattle(battleField, lv, (temp) =>
            {
                //记录战斗时间
                if (m_SortRecordCount != null && m_SortRecordCount.TryGetValue(battleType, out var col))
                {
                    // Undoes the count added in Enqueue and records the duration in seconds; e.g.
                    // 2500 ms gives 2.5.
                    col.Remove();
                    var time = DateMgr.Game.GetMillisecond() - startTime;
                    col.RefreshTime(time / 1000f);
                }

                //检查是否战斗超时
                if (temp?.BattleInfo?.IsTimeOut == true)
                {
                    // The timeout check comes before the disposed check, so a battle that timed
                    // out reports "Battle_TimeOut" even if it is also disposed.
                    logDb = ResponseUtil.CommonError("Battle_TimeOut");
                    return;
                }

                //战斗场景销毁
                if (temp.IsDisposed)
                {
                    logDb = ResponseUtil.CommonError("Battle_Error");
                    return;
                }

                logDb = temp.BattleInfo.GetFullLog();
                logDb.SetBoolean("iswin", temp.State == BattleState.WinOver);
                // The server version is always set; the client version field is set only for the
                // Battle kind.
                logDb.SetLong("sbv", BattleMgr.FVersion);
                if (checkKind == BattleCheckKind.Battle)
                {
                    logDb.SetLong("cbv", BattleMgr.FVersion);
                }

                // The per-type callback writes into the full log before any wrapping.
                resAction?.Invoke(temp, logDb);

                //纯战斗校验类型
                if (checkKind == BattleCheckKind.Battle)
                {
                    // For the Battle kind the full log is nested under "logDb" next to "resultDb",
                    // so "checklv" ends up on the outer wrapper.
                    logDb = new DData("logDb", logDb);
                    logDb.SetData("resultDb", temp.ExportQuickData(true));
                }

                logDb.SetInt("checklv", lv);
            });

            if (!success)
            {
                logDb = ResponseUtil.CommonError("Battle_Error");
            }
            return logDb;
        }
    }
}
