/*
 * Holds the per-battle state and rules that sit beside a battle field: seed and fight random,
 * tactics switches, player and enemy data, scheduled operator inputs, death counts, and a
 * text/data battle record. Battle messages are subscribed in OnAwake through Register and handled
 * here: skill triggers, buffs, team HP, deaths and the battle-over result. On every unit update it
 * keeps markers for the nearest and farthest units of each camp and layer, plus per-column and
 * per-floor unit counts that targeting queries read back. RunBattle and RunBattleServer drive
 * frames synchronously until OnOverBattle clears the frame flag. They then optionally chain into a
 * follow-up wave built by RecordCustomContinue and DoCustomContinue.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ETModel;
using Log = ETModel.Log;
using System.IO;

namespace ETHotfix
{
    [HideInHierarchy]
    public class BattleInfo : BattleComponent
    {
        #region 数据
        /// <summary>
        /// Set from BattleField.LevelType in OnAwake and again per battle type in InitPlayer, and
        /// copied into a follow-up battle by DoCustomContinue.
        /// </summary>
        public int Chapter;
        public int Level;
        /// <summary>
        /// Starts at 1 in OnAwake; each chained continue battle gets the previous value plus one,
        /// and CopyBattleResult keeps it at least 1.
        /// </summary>
        public int Wave;
        public Player Player;
        public DData PlayerData;
        public DData EnemyData;
        /// <summary>
        /// Free-form flag bag: the presence of keys such as "IsTest", "IsReplay", "IsDebug" and
        /// "TestResult" switches behaviour, and continue data is parked here between battles.
        /// </summary>
        public DData Other;

        /// <summary>
        /// Written only by SetSeed; recorded into the battle db when fighting starts and reused as
        /// the seed of a continue battle.
        /// </summary>
        public long Seed { get; private set; }
        public Fix3 LandLimit { get; set; }
        public Fix3 AirLimit { get; set; }
        public Fix3 MiddleLimit { get; set; }
        public Fix64 MapStartY { get; private set; }
        public Fix64 LandCenterY { get; private set; }
        public Fix64 MiddleStartY { get; private set; }
        public Fix64 HighStartY { get; private set; }
        /// <summary>
        /// Created in OnAwake with InstanceId as its seed, so it only becomes reproducible after
        /// SetSeed replaces that seed.
        /// </summary>
        private RandomX m_FightRandom;
        /// <summary>
        /// Deterministic random source for battle logic; reading it while battle logging is on
        /// records the current generator seed in the detail log, so every draw leaves a trace.
        /// </summary>
        public RandomX FightRandom
        {
            get
            {
                if (GlobalConstant.PrintBattleLog && m_FightRandom != null)
                {
                    // Level 0 with isLogData set, so the entry goes only into the detail log.
                    AddLog($"{m_FightRandom.GetSeed()}", 0, false, true);
                }
                return m_FightRandom;
            }
        }
        /// <summary>
        /// Shared random source for presentation, kept apart so visual randomness never advances
        /// the fight random.
        /// </summary>
        public RandomX DisplayRandom => RandomX.I;

        public Action PreloadAction;
        public int PlayerDieNum { get; private set; }
        public int EnemyDieNum { get; private set; }
        #region 单位内存标记
        /// <summary>
        /// Eight unit markers, near and far, for each of player and enemy on land and in the air.
        /// OnUnitUpdateRecord fills them; ClearUnitRecord and OnUnitDie release them.
        /// </summary>
        private SubUnit m_NearPlayerLandUnit;
        private SubUnit m_NearEnemyLandUnit;
        private SubUnit m_NearPlayerAirUnit;
        private SubUnit m_NearEnemyAirUnit;
        private SubUnit m_FarPlayerLandUnit;
        private SubUnit m_FarEnemyLandUnit;
        private SubUnit m_FarPlayerAirUnit;
        private SubUnit m_FarEnemyAirUnit;

        /// <summary>
        /// Column bins run from -m_MaxX to m_MaxX inclusive, 25 keys per dictionary, each m_Dist
        /// wide.
        /// </summary>
        private const int m_MaxX = 12;
        /// <summary>
        /// Count dictionaries keyed by column bin, or by floor 1 to 3 for the floor ones. They are
        /// filled with zeros by InitRecord, so lookups inside those ranges never miss.
        /// </summary>
        private Dictionary<int, int> m_LandNum;
        private Dictionary<int, int> m_EnemyLandNum;
        private Dictionary<int, int> m_AirNum;
        private Dictionary<int, int> m_EnemyAirNum;
        private Dictionary<int, int> m_FloorNum;
        private Dictionary<int, int> m_EnemyFloorNum;
        /// <summary>
        /// Totals of recorded player and enemy units, raised and lowered together with the bins in
        /// RefreshUnitNum.
        /// </summary>
        private int m_Num;
        private int m_EnemyNum;
        #endregion
        public Fix64 TempWidth;
        /// <summary>
        /// Multicast delegate combining every action in m_BattleUpdateAction; OnUnitUpdate calls it
        /// for each unit.
        /// </summary>
        private Action<SubUnit> m_UpdateAction;
        /// <summary>
        /// Owns the per-id actions so that one id's action can be removed from m_UpdateAction or
        /// replaced in it.
        /// </summary>
        private Dictionary<long, Action<SubUnit>> m_BattleUpdateAction;
        /// <summary>
        /// True from the moment the state becomes Fighting until OnOverBattle; RunBattle and
        /// RunBattleServer loop frames while it is set.
        /// </summary>
        private bool m_UpdateFrame;
        /// <summary>
        /// One flag per TacticsSet value, indexed by the enum's integer value.
        /// </summary>
        protected List<bool> TacticsSets;
        /// <summary>
        /// Pending inputs waiting for their frame; m_FullInputs keeps, in execution order, the ones
        /// that executed successfully and forms the operation log.
        /// </summary>
        protected ArrayX<ABattleInput> m_Inputs;
        protected List<ABattleInput> m_FullInputs;
        /// <summary>
        /// Only appended to by AddLog at log level 99.
        /// </summary>
        protected StringBuilder m_Logs;
        /// <summary>
        /// Structured battle record (type, team data, seed, tactics, operations, fill data)
        /// exported by GetLog, ExportAnalyzeLog and GetFullLog.
        /// </summary>
        protected DData m_BattleDb;
        /// <summary>
        /// Created only when RecordLog and battle logging are both on, so detail logging stays off
        /// otherwise.
        /// </summary>
        protected StringBuilder m_DetailLogs;
        /// <summary>
        /// One-shot callbacks fired with true on the next fixed battle frame, or with false if the
        /// battle is disposed first.
        /// </summary>
        protected Action<bool> m_FixedUpdateAction;

        public Fix64 LeftLimit;
        public Fix64 RightLimit;
        public Fix64 LeftFieldLimit;
        public Fix64 RightFieldLimit;
        public Fix64 OriginLeftLimit;
        public Fix64 OriginRightLimit;
        /// <summary>
        /// Created in OnAwake as the completion task for this battle's end.
        /// </summary>
        public ETTask BattleOverTask;
        public Action EndAction;
        /// <summary>
        /// 战斗帧数超时
        /// </summary>
        public bool IsTimeOut;
        public bool IsJumping;
        /// <summary>
        /// True once a result has been fed in under "TestResult" and no jump is in progress.
        /// </summary>
        public bool IsJumpDone 
        { 
            get 
            {
                return !IsJumping && Other != null && Other.ContainsKey("TestResult");
            }
        }
        public bool IsJump;
        public bool IsExit;
        public long FinalSeed { get; private set; }
        public BattleState FinalState { get; private set; }
        /// <summary>
        /// Interpolation fraction between fixed frames: 1 + (UpdateTime - FixedUnscaledTime) /
        /// FixedUnscaledDeltaTime, clamped to 0..1. An update time level with the fixed time gives
        /// 1, one that lags by half a step gives 0.5, and one that lags by a full step or more
        /// gives 0.
        /// </summary>
        public float ViewPercent
        {
            get
            {
                return UnityEngine.Mathf.Clamp01(1 + (BattleField.FrameTimer.UpdateTime - BattleField.FrameTimer.FixedUnscaledTime) / BattleField.FrameTimer.FixedUnscaledDeltaTime);
            }
        }
        /// <summary>
        /// Marker keys in Other decide these modes; a battle whose Other is null counts as none of
        /// them.
        /// </summary>
        public bool IsTestBattle
        {
            get
            {
                return Other != null && Other.ContainsKey("IsTest");
            }
        }
        public bool IsReplayBattle
        {
            get
            {
                return Other != null && Other.ContainsKey("IsReplay");
            }
        }
        public bool IsDebugBattle
        {
            get
            {
                return Other != null && Other.ContainsKey("IsDebug");
            }
        }
        /// <summary>
        /// Subclasses override these; RecordLog gates all detail and file logging in this class.
        /// </summary>
        public virtual bool IsFocusBattle => false;
        public virtual bool RecordLog => false;
        #endregion
        /// <summary>
        /// 计算发射子弹所消耗的时间
        /// </summary>
        public Fix64 Shoot(ETRuntimeTree runtimeTree, MoveType moveType, string name, Fix64 speed, Fix3 startPos, Fix3 endPos,
            Fix64 stayTime, bool keepBullet = false, SingleSpecialCurveList curves = null, List<string> skins = null)
        {
            // Returns the time a bullet needs, rounded up to a 0.2 step, plus stayTime. A falling
            // bullet starts at the target plus the tree's "BulletOffset" instead of startPos.
            Fix64 shootTime = Fix64.zero;

            if (moveType == MoveType.Fall)
            {
                startPos = endPos + runtimeTree.DData.QueryFix3("BulletOffset");
            }

            shootTime = BulletFactory.GetShootTime(moveType, startPos, endPos, speed);

            // The integer cast truncates and +1 always moves up a step: 0.5 gives 2.5, then 2,
            // then 3 steps or 0.6; an exact 0.4 still gives 0.6, and 0 gives 0.2.
            return (Fix64)(((int)(shootTime / 0.2f) + 1) * 0.2f) + stayTime;
        }

        protected override void OnAwake()
        {
            PlayerData = new DData();
            EnemyData = new DData();
            Other = new DData();
            // Temporary seed until SetSeed is called with the real battle seed.
            m_FightRandom = new RandomX(InstanceId);
            LeftLimit = RightLimit = Fix64.zero;
            LeftFieldLimit = RightFieldLimit = Fix64.zero;
            OriginLeftLimit = OriginRightLimit = Fix64.zero;
            PlayerDieNum = EnemyDieNum = 0;
            BattleOverTask = ETTask.Create();
            FinalState = BattleState.None;
            // A specific level type overrides the chapter; InitPlayer repeats this override after
            // its own chapter choice.
            if (BattleField.LevelType != LevelType.Other)
            {
                Chapter = (int)BattleField.LevelType;
            }
            m_UpdateAction = null;
            m_BattleUpdateAction = new Dictionary<long, Action<SubUnit>>();
            TacticsSets = new List<bool>();
            m_Inputs = ArrayX<ABattleInput>.Create();
            m_FullInputs = new List<ABattleInput>();
            IsTimeOut = false;
            IsJumping = false;
            IsJump = false;
            FinalSeed = 0;
            // Every battle starts at wave 1; DoCustomContinue raises it afterwards for chained
            // battles.
            Wave = 1;
            m_BattleDb = new DData();
            // The battle db starts with the battle type and grows through OnStateChange and
            // OnOverBattle.
            m_BattleDb.SetInt("type", (int)BattleField.BattleType);
            // Bins must exist before any unit update reaches RefreshUnitNum or the More/Num
            // queries.
            InitRecord();
            if (RecordLog && GlobalConstant.PrintBattleLog)
            {
                m_DetailLogs = new StringBuilder();
                AddLog($"[{DateMgr.Game.GetFormatTime("yyyy/MM/dd-HH:mm:ss")}] 创建战斗：[{BattleField.BattleType}]");
            }
            // Messages are subscribed only for real battle types; below that no handler here runs.
            if(BattleField.BattleType > BattleType.None)
            {
                Register();
            }
        }
        protected override void OnDisposed()
        {
            base.OnDisposed();
            // The field is cleared before the call so the pending callbacks run exactly once, with
            // false to tell them the battle ended before their frame.
            if (m_FixedUpdateAction != null)
            {
                Action<bool> action = m_FixedUpdateAction;
                m_FixedUpdateAction = null;
                action(false);
            }
            m_BattleUpdateAction.Clear();
            m_BattleUpdateAction = null;
            m_FightRandom = null;
            m_UpdateAction = null;
            DisposeRecord();
            Chapter = 0;
            Level = 0;
            Player = null;
            PlayerData = null;
            EnemyData = null;
            Other = null;
            PreloadAction = null;
            TacticsSets = null;
            // EndAction is invoked during teardown, after the record state has been released.
            EndAction?.Invoke();
            EndAction = null;
            m_UpdateFrame = false;
            // m_Inputs is pooled through ArrayX, so it is disposed explicitly rather than just
            // dropped.
            m_Inputs.Dispose();
            m_Inputs = null;
            m_FullInputs = null;
            m_BattleDb = null;
            m_DetailLogs?.Clear();
            m_DetailLogs = null;
        }

        /// <summary>
        /// Fires the callbacks queued by AddFixedUpdateAction once; clearing first means any
        /// callback queued during this call waits for the next frame.
        /// </summary>
        public virtual void OnFixedBattleFrameUpdate()
        {
            if (m_FixedUpdateAction != null)
            {
                Action<bool> action = m_FixedUpdateAction;
                m_FixedUpdateAction = null;
                action(true);
            }
        }

        public virtual void AddFixedUpdateAction(Action<bool> action)
        {
            m_FixedUpdateAction += action;
        }

        /// <summary>
        /// Hook for subclasses before entering; the base does nothing.
        /// </summary>
        public virtual async ETTask BeforeEnterBattle()
        {
        }

        /// <summary>
        /// Computes the vertical bands from the map: MapStartY is the battle height plus the skill
        /// offset, and the middle, high and land-centre values are fixed offsets from it.
        /// </summary>
        public virtual async ETTask AfterEnterBattle()
        {
            if (RecordLog)
            {
                AddLog($"[{DateMgr.Game.GetFormatTime("yyyy/MM/dd-HH:mm:ss")}] 开始战斗：[{Chapter}-{Level}]]");
            }
            BattleField.DamageCount.InitData();
            if (SingleComponent<MapComponent>.Instance != null) 
            {
                MapStartY = SingleComponent<MapComponent>.Instance.GetBattleHeight((int)BattleField.BattleType) + SingleComponent<MapComponent>.Instance.GetSkillYOffset(BattleField.BattleType);
                MiddleStartY = GlobalConstant.MiddleStart + MapStartY;
                HighStartY = GlobalConstant.AirStart + MapStartY;
                // Land centre sits at LandStart plus half the span of the map's maximum row count
                // times the row interval, raised by MapStartY.
                LandCenterY = GlobalConstant.LandStart + GlobalConstant.RowInteval * SingleComponent<MapComponent>.Instance.GetMaxRow(true) / 2 + MapStartY;
            }
        }

        public virtual async ETTask AfterReadyBattle()
        {
        }

        /// <summary>
        /// Base preload does nothing and reports success; subclasses load assets here.
        /// </summary>
        public virtual async ETTask<bool> PreloadBattle(bool isMove = true)
        {
            await ETTask.CompletedTask;
            return true;
        }

        /// <summary>
        /// On entering Fighting, applies forced tactics, then writes team data, seed and the
        /// tactics string into the battle db, and starts the frame loop flag.
        /// </summary>
        public virtual async ETVoid OnStateChange(BattleState oldState)
        {
            if (BattleField.State == BattleState.Fighting)
            {
                if (BattleField.CloseTacticsSet)
                {
                    // SetTacticsSetAuto(true) turns on every tactic up to SkillRelease.
                    SetTacticsSetAuto(true);
                }
                if (BattleField.LockSkillAnim)
                {
                    SetTacticsSet(TacticsSet.SkillRelease, true);
                }
                BattleField.RecordTeamData(m_BattleDb);

                m_BattleDb.SetLong("seed", Seed);
                m_BattleDb.SetString("tactics", BattleHelper.GetTacticsLog(TacticsSets));
                // Without this flag RunBattle returns BattleState.None at once instead of running
                // frames.
                m_UpdateFrame = true;
            }
        }
        /// <summary>
        /// Ends the frame loop, fixes the final state and seed, and completes the battle db with
        /// operations and fill data. For non-explore battles it also prepares continue data and
        /// optionally writes the log file.
        /// </summary>
        public virtual void OnOverBattle()
        {
            m_UpdateFrame = false;
            FinalState = BattleState.Finish;
            // A seed already set by CopyBattleResult is kept; otherwise the current generator seed
            // is taken, which also logs it through FightRandom.
            if (FinalSeed == 0)
            {
                FinalSeed = FightRandom.GetSeed();
            }
            List<string> optList = GetOperateLog();
            if (optList != null && optList.Count > 0)
            {
                m_BattleDb.Set("opt", optList);
            }
            if(BattleField.FillLogDb.Count > 0)
            {
                m_BattleDb.SetData("fill", BattleField.FillLogDb);
            }
            // Explore battles stop here: no continue data, no pass time, no log file.
            if (BattleField.BattleType == BattleType.Explore)
                return;
            // Must run before the loop exits so DoCustomContinue finds "ContinueData" in Other.
            RecordCustomContinue();
            if (Other.ContainsKey("IsTest"))
            {
                m_BattleDb.SetFloat("PassTime", BattleHelper.Frame2Time(BattleField.FrameTimer.FrameCount));
            }
            if (RecordLog)
            {
                // File name is type-seed-begin time-wave, for example Normal-123-0102-10_20_30-1,
                // then ".txt" is added.
                string logName = $"{BattleField.BattleType}-{Seed}-{DateMgr.Game.GetTimeDesc((long)BattleField.BeginTime, "MMdd-HH_mm_ss")}-{Wave}";
                string filePath = "../Logs/Battle";
                string testName = Other.QueryString("IsTest");
                bool isTest = !string.IsNullOrEmpty(testName);
                if (Player != null && !isTest)
                {
                    if (BattleField.BattleType == BattleType.RaceTower)
                    {
                        string raceType = BattleHelper.GetRaceLogType((BattleField as RaceTowerBattleField).Race, "联合作战-");
                    }
                }
                // With battle logging off, the path is emptied and no file is written. Test
                // battles go to "../Logs/BattleTest/Logs" under the test name, and other battles
                // get a "-S" suffix.
                if (!GlobalConstant.PrintBattleLog)
                {
                    filePath = string.Empty;
                }
                else if (isTest)
                {
                    filePath += "Test/Logs";
                    logName = testName ?? "";
                }
                else
                {
                    logName += "-S";
                }
                if (!string.IsNullOrEmpty(filePath))
                {
                    AddLog($"[v{BattleMgr.FVersion}-{DateMgr.Game.GetFormatTime("yyyy/MM/dd-HH:mm:ss")}] 战斗结束：{(BattleField.State == BattleState.WinOver ? "胜利" : "失败")} [总帧数|{BattleField.FrameTimer.FrameCount}]  [总伤害|{BattleField.DamageCount.TotalUnitDamage}]");
                    if (!Directory.Exists(filePath))
                    {
                        Directory.CreateDirectory(filePath);
                    }
                    // The file holds the battle db text, a newline, then the detail log; the
                    // detail part is empty when the detail builder was never created.
                    File.WriteAllText(Path.Combine(filePath, logName + ".txt"), GetLog() + "\n" + m_DetailLogs?.ToString());
                }
            }
        }

        public virtual void OnFinishBattle()
        {
        }

        /// <summary>
        /// 保存多自定义续战数据
        /// </summary>
        protected virtual void RecordCustomContinue()
        { 
            // Builds the data for a next wave in the same battle chain and stores it in Other;
            // nothing is stored when continue is off, when the result was copied in (IsJump), or
            // when the next team is missing.
            if (!BattleField.EnableCustomContinue || IsJump)
                return;
            DData multData = new DData();
            BattleField.DamageCount.RecordMultiTeamData(multData);
            int lWave = BattleField.GetTeamWave(false);
            int rWave = BattleField.GetTeamWave(true);
            DData newTeam, oldTeam;
            DData teamCache = null;
            // The winner keeps its team and the loser's side advances a wave. After a win, enemy
            // wave 1 becomes 2 while player wave stays 1 unless continues are independent; then
            // both advance.
            if (BattleField.IsWin)
            {
                rWave++;
                oldTeam = BattleField.GetFullTeamDb(BattleCamp.Enemy, rWave);
                if (oldTeam == null)
                    return;
                if(BattleField.IsIndependentContinue)
                {
                    lWave++;
                }
                newTeam = BattleField.GetFullTeamDb(BattleCamp.Player, lWave);
                if (newTeam == null)
                    return;
                if (!BattleField.IsIndependentContinue)
                {
                    // In dependent mode the winning side's team cache is carried over: the
                    // player's after a win, the enemy's after a loss.
                    teamCache = BattleField.GetTeamCache(false);
                }
            }
            else
            {
                // When the battle is set to end on any defeat, a loss produces no continue.
                if (BattleField.OverIfAnyFail)
                    return;
                lWave++;
                newTeam = BattleField.GetFullTeamDb(BattleCamp.Player, lWave);
                if (newTeam == null)
                    return;
                if (BattleField.IsIndependentContinue)
                {
                    rWave++;
                }
                oldTeam = BattleField.GetFullTeamDb(BattleCamp.Enemy, rWave);
                if (oldTeam == null)
                    return;
                if (!BattleField.IsIndependentContinue)
                {
                    teamCache = BattleField.GetTeamCache(true);
                }

            }
            // "left" is always the player team and "right" the enemy team, with their wave
            // numbers, read back by DoCustomContinue.
            multData.SetInt("lwave", lWave); 
            multData.SetInt("rwave", rWave);
            multData.Set("left", newTeam);
            multData.Set("right", oldTeam);
            if (teamCache != null)
            {
                multData.Set("cache", teamCache);
            }
            BattleField.RecordMultiTeamData(multData);
            Other.SetData("ContinueData", multData);
            // RunBattleServer only attempts a continue when this flag is set.
            Other.SetBoolean("IsMultipleContinueBattle", true); 
        }

        /// <summary>
        /// 自定义续战
        /// </summary>
        public virtual async ETTask<BaseBattleField> DoCustomContinue()
        {
            // Creates and enters the next battle of the chain from "ContinueData", using the same
            // seed, type and logic flag. Returns null when there is no data or when either battle
            // is disposed or the new one is already over after entering.
            DData multData = Other.QueryData("ContinueData");
            if (multData == null || multData.Count <= 0)
                return null;
            DData lData = multData.QueryData("left");
            DData rData = multData.QueryData("right");
            DData cache = multData.QueryData("cache");
            bool isWin = BattleField.IsWin;
            BaseBattleField battle = SingleEntity<BattleMgr>.Instance.CreateBattle(Seed, BattleField.BattleType, BattleField.IsLogic);
            battle.FillOtherData(BattleField.FillLogDb);
            // Caches from the previous battle are dropped so that only the cache saved for this
            // continue is applied below.
            battle.FillLogDb.Remove("teamcache");
            battle.FillLogDb.Remove("eteamcache");
            battle.BattleInfo.Wave = Wave + 1;
            battle.SetChapter(Chapter);
            battle.SetLevel(Level);
            battle.CreateFullTeam(lData, false);
            battle.CreateFullTeam(rData, true);
            if (cache != null)
            {
                // The key matches the side whose cache RecordCustomContinue saved: "teamcache"
                // after a win, "eteamcache" after a loss.
                battle.FillLogDb.SetData(isWin ? "teamcache" : "eteamcache", cache);
            }
            DData testResult = Other.QueryData("TestResult");
            if (testResult != null)
            {
                battle.BattleInfo.Other.SetData("TestResult", testResult);
                battle.BattleInfo.Other.SetString("FromLogIndex", testResult.QueryString("logIndex"));
            }
            // Wave numbers default to 1 when missing from the data.
            battle.ReadMultiTeamData(multData, multData.QueryInt("lwave", 1), multData.QueryInt("rwave", 1));
            battle.DamageCount.ReadMultiTeamData(multData);
            // Independent continues let both sides move in; otherwise only the side that received
            // a new team does: the enemy after a win, the player after a loss.
            if (battle.IsIndependentContinue)
            {
                battle.BattleInfo.Other.SetBoolean("PlayerMove", true);
                battle.BattleInfo.Other.SetBoolean("EnemyMove", true);
            }
            else
            {
                battle.BattleInfo.Other.SetBoolean(isWin ? "EnemyMove" : "PlayerMove", true);
            }
            // UI-embedded battles hand their view scale, parent and ready/end callbacks on to the
            // next battle.
            if (BattleField.InUIView)
            {
                DData fromOther = BattleField.BattleInfo.Other;
                DData toOhter = battle.BattleInfo.Other;
                toOhter.SetFloat("UIViewScale", fromOther.QueryFloat("UIViewScale"));
                toOhter.Set("UIViewParent", fromOther.Query("UIViewParent"));
                toOhter.Set("UIViewReadyAction", fromOther.Query("UIViewReadyAction"));
                toOhter.Set("UIViewEndTask", fromOther.Query("UIViewEndTask"));
                toOhter.Set("UIViewEndAction", fromOther.Query("UIViewEndAction"));
            }
            await battle.OnCustomContinue();
            await battle.EnterBattle(false);
            if (IsDisposed || battle.IsDisposed || battle.IsOver)
                return null;
            battle.ReadyBattle();
            return battle;
        }

        /// <summary>
        /// 开始战斗
        /// </summary>
        public async ETTask<BattleState> RunBattle(Action<BaseBattleField> overAction = null)
        {
            // Runs the whole battle synchronously: frames advance in a tight loop until
            // OnOverBattle clears the flag, then continues are chained recursively and overAction
            // runs only for the last battle.
            if (!m_UpdateFrame)
                return BattleState.None;
            // Time scale 1000 is passed before the synchronous frame loop runs.
            BattleField.RefreshTimeScale(1000);
            while (m_UpdateFrame)
            {
                BattleField.FrameTimer.UpdateFrame(true);
            }
            BaseBattleField continueBattle = await DoCustomContinue();
            if (continueBattle != null)
            {
                // The finished battle is disposed before the next one runs, and the recursion
                // returns the final battle's state.
                BattleField.Dispose();
                return await continueBattle.BattleInfo.RunBattle(overAction);
            }
            else
            {
                BattleState state = BattleField.State;
                overAction?.Invoke(BattleField);
                return state;
            }
        }

        /// <summary>
        /// 开始战斗
        /// </summary>
        public async ETTask<BattleState> RunBattleServer(Action<BaseBattleField> overAction = null)
        {
            // Server variant: also stops on frame timeout, tries a continue only when the continue
            // flag is set, and always finishes and disposes each battle itself.
            if (!m_UpdateFrame)
                return BattleState.None;
            BattleField.RefreshTimeScale(1000);
            while (m_UpdateFrame)
            {
                BattleField.FrameTimer.UpdateFrame(true);
                // IsTimeOut lets the loop end even though the battle never reached OnOverBattle.
                if (IsTimeOut)
                    break;
            }
            if (Other.QueryBoolean("IsMultipleContinueBattle", false))
            {
                BaseBattleField continueBattle = await DoCustomContinue();
                if (continueBattle != null)
                {
                    // FinishBattle runs before Dispose for each battle in the chain; the final one
                    // gets the same order after overAction.
                    BattleField.FinishBattle();
                    BattleField.Dispose();
                    return await continueBattle.BattleInfo.RunBattleServer(overAction);
                }
            }
            {
                BattleState state = BattleField.State;
                overAction?.Invoke(BattleField);
                BattleField.FinishBattle();
                BattleField.Dispose();
                return state;
            }
        }
        /// <summary>
        /// 操作指令
        /// </summary>
        public void AddOperate(ABattleInput inputData)
        {
            // Live input is scheduled for the next frame, so it runs when ExecuteInputs sees
            // FrameCount + 1.
            inputData.BattleField = BattleField;
            inputData.SetFrame(BattleField.FrameTimer.FrameCount + 1);
            m_Inputs.Add(inputData);
        }
        /// <summary>
        /// Runs every pending input whose frame equals the current frame; successful ones enter the
        /// operation log, and every matched slot is cleared whether it succeeded or not. Inputs for
        /// other frames stay queued.
        /// </summary>
        public void ExecuteInputs()
        {
            int frame = BattleField.FrameTimer.FrameCount;
            for (int i = 0, num = m_Inputs.Length; i < num; i++)
            {
                ABattleInput input = m_Inputs[i];
                if (input != null && input.Frame == frame)
                {
                    if (input.Execute())
                    {
                        m_FullInputs.Add(input);
                        if (RecordLog)
                        {
                            AddLog("指令:" + input.Serialize());
                        }
                    }
                    m_Inputs[i] = null;
                }
            }
            m_Inputs.Refresh();
        }

        /// <summary>
        /// Loads a serialized operation list for replay; reading stops at the first empty entry,
        /// entries that fail to deserialize are skipped, and unlike AddOperate no frame is assigned
        /// here.
        /// </summary>
        public void AnalyzeOperate(List<string> list)
        {
            if (list == null || list.Count <= 0)
                return;
            for (int i = 0; i < list.Count; i++)
            {
                string item = list[i];
                if (string.IsNullOrEmpty(item))
                    break;
                ABattleInput battleInput = ABattleInput.Deserialize(item);
                if (battleInput != null)
                {
                    battleInput.BattleField = BattleField;
                    m_Inputs.Add(battleInput);
                }
            }
        }
        /// <summary>
        /// Returns null rather than an empty list when nothing has executed, so callers check both
        /// null and count.
        /// </summary>
        public List<string> GetOperateLog()
        {
            if (m_FullInputs == null || m_FullInputs.Count <= 0)
                return null;
            List<string> list = new List<string>();
            for (int i = 0; i < m_FullInputs.Count; i++)
            {
                list.Add(m_FullInputs[i].Serialize());
            }
            return list;
        }

        /// <summary>
        /// Same extra keys as OnOverBattle adds, but written into a copy, leaving m_BattleDb itself
        /// unchanged.
        /// </summary>
        public DData ExportAnalyzeLog()
        {
            DData db = new DData();
            db.Copy(m_BattleDb);
            List<string> optList = GetOperateLog();
            if (optList != null && optList.Count > 0)
            {
                db.Set("opt", optList);
            }
            if (BattleField.FillLogDb.Count > 0)
            {
                db.SetData("fill", BattleField.FillLogDb);
            }
            return db;
        }

        /// <summary>
        /// Subscriptions tie battle messages to the handlers below; subclasses can override to add
        /// their own.
        /// </summary>
        protected virtual void Register()
        {
            args.Clear();
            BattleMsgExtend.Subscribe(this, MsgType.StartBattle, OnStartBattle);
            
            BattleMsgExtend.Subscribe(this, MsgType.AfterStartBattle, OnAfterStartBattle);
            BattleMsgExtend.Subscribe<SkillData>(this, MsgType.AfterAddSkill, OnAfterAddSkill);
            BattleMsgExtend.Subscribe<SubUnit, SubUnit, string>(this, MsgType.BattleUnitCheck, OnBattleUnitCheck);
            BattleMsgExtend.Subscribe<long, long>(this, MsgType.UnitAllControled, OnUnitAllControled);
            BattleMsgExtend.Subscribe<long>(this, MsgType.OnReleaseSkill, OnReleaseSkill);
            BattleMsgExtend.Subscribe<long>(this, MsgType.AfterReleaseSkill, OnAfterReleaseSkill);
            BattleMsgExtend.Subscribe<int, long, long>(this, MsgType.AfterSummonData, OnAfterSummonData);
            BattleMsgExtend.Subscribe<long, SubUnit>(this, MsgType.AfterSummon, OnAfterSummon);
            BattleMsgExtend.Subscribe<SubUnit, SubUnit, int>(this, MsgType.Crit, OnCrit);
            BattleMsgExtend.Subscribe<SubUnit, SubUnit, long>(this, MsgType.SkillHited, OnSkillHited);
            BattleMsgExtend.Subscribe<SubUnit, SubUnit, long, int>(this, MsgType.BeforeHeroHurt, OnBeforeHeroHurt);
            BattleMsgExtend.Subscribe<long, SubUnit>(this, MsgType.SkilledTarget, OnSkilledTarget);
            BattleMsgExtend.Subscribe<TeamData, int, bool>(this, MsgType.RefreshTeamHp, OnRefreshTeamHp);
            BattleMsgExtend.Subscribe<int, long>(this, MsgType.AddNewEnemy, OnAddNewEnemy);
            BattleMsgExtend.Subscribe<long>(this, MsgType.UnitDie, OnUnitDie);
            BattleMsgExtend.Subscribe<long>(this, MsgType.AfterUnitDie, OnAfterUnitDie);
            BattleMsgExtend.Subscribe<bool, bool>(this, MsgType.BattleOverEvent, OnBattleOver);
            BattleMsgExtend.Subscribe<long, Action<SubUnit>>(this, MsgType.AddBattleUpdateAction, OnAddBattleUpdateAction);
            BattleMsgExtend.Subscribe<long>(this, MsgType.RemoveBattleUpdateAction, OnRemoveBattleUpdateAction);
            
        }

        private void OnStartBattle()
        {
        }

        /// <summary>
        /// Fires StarBattle-trigger buffs on each unit of each battle team, with the unit as both
        /// source and target. A unit without data ends the whole pass.
        /// </summary>
        private void OnAfterStartBattle()
        {
            for (int i = 0; i < BattleField.BattleTeams.Count; i++)
            {
                if (BattleField.BattleTeamDict.TryGetValue(BattleField.BattleTeams[i], out TeamData teamData))
                {
                    foreach (var unitID in teamData.GetAllUnit())
                    {
                        UnitData unitData = teamData.GetUnit(unitID);
                        if (unitData == null)
                            return;
                        SingleComponent<BuffHelper>.Instance.ReleaseBuff(BattleField, unitData.Id, unitData.Id, MethodTriggerType.StarBattle);
                    }
                }
            }
        }

        private void OnAfterAddSkill(SkillData skillData)
        {
        }

        private DData args = new DData();
        /// <summary>
        /// Maps check keys to skill triggers. Hit and Damage fire on the attacker against the
        /// victim; the Hited variants fire on the victim against the attacker. Any other key is
        /// ignored here.
        /// </summary>
        private void OnBattleUnitCheck(SubUnit fromUnit, SubUnit toUnit, string key)
        {
            if (key == "Check_Hit")
            {
                fromUnit?.SkillComponent?.OnTriggerSkill(RefTriggerType.Hit, toUnit);
            }
            else if (key == "Check_Hited")
            {
                toUnit?.SkillComponent?.OnTriggerSkill(RefTriggerType.Hited, fromUnit);
            }
            else if(key == "Check_AnyHited")
            {
                toUnit?.SkillComponent?.OnTriggerSkill(RefTriggerType.AnyHited, fromUnit);
            }
            else if (key == "Check_AnySkillHited")
            {
                toUnit?.SkillComponent?.OnTriggerSkill(RefTriggerType.AnySkillHited, fromUnit);
            }
            else if (key == "Check_Damage")
            {
                fromUnit?.SkillComponent?.OnTriggerSkill(RefTriggerType.Damage, toUnit);
            }
        }

        private void OnUnitAllControled(long fromId, long toId)
        {
            SubUnit fromUnit = BattleField.GetUnit(fromId, true);
            SubUnit toUnit = BattleField.GetUnit(toId, true);
            // Re-published as a "Check_AllControl" unit check so other subscribers can react.
            BattleField.MsgManager.Publish(MsgType.BattleUnitCheck, fromUnit, toUnit, "Check_AllControl");
        }

        /// <summary>
        /// A caster holding a positive AllSkillCDDesc value uses it up: the buff is removed and the
        /// base cooldown of this release drops to zero.
        /// </summary>
        private void OnReleaseSkill(long releaseID)
        {
            if (BattleField.UnAvailableSkill(releaseID))
                return;
            SkillData skillData = BattleField.SkillRelease.Get(releaseID).Query<SkillData>("SkillData");
            if (skillData.Unit?.UnitData != null && skillData.Unit.UnitData.GetBuffValue(BuffExpression.AllSkillCDDesc) > 0)
            {
                skillData.Unit.BuffComponent?.RemoveBuffByType(BuffType.AllSkillCDDesc);
                skillData.BaseSkillCD = Fix64.zero;
                Log.Error($"重置单位冷却时间：{skillData.Config.Id}--{skillData.BaseSkillCD}");
            }
        }

        private void OnAfterReleaseSkill(long releaseID)
        {
            if (BattleField.UnAvailableSkill(releaseID))
                return;
        }

        /// <summary>
        /// The lookup only runs for releases that are still available.
        /// </summary>
        private void OnAfterSummonData(int skillId, long id, long releaseID)
        {
            if (BattleField.UnAvailableSkill(releaseID))
                return;

            UnitData unitData = BattleField.SkillRelease.Get(releaseID).Query<SkillData>("SkillData").BattleField.BattleUnit.GetUnitData(id);
        }

        private void OnAfterSummon(long releaseID, SubUnit unit)
        {
            BattleField.UnAvailableSkill(releaseID);
        }

        private void OnCrit(SubUnit unit, SubUnit target, int damage)
        {
            if (unit != null)
            {
                unit.SkillComponent?.OnTriggerSkill(RefTriggerType.Crit, target);
            }
        }

        private void OnSkillHited(SubUnit fromUnit, SubUnit unit, long releaseID)
        {

        }

        /// <summary>
        /// Forwards as BeforeHeroHurtTrigger with the unit id and the projected damage; unit must
        /// not be null.
        /// </summary>
        private void OnBeforeHeroHurt(SubUnit fromUnit, SubUnit unit, long releaseID, int virDamage)
        {
            BattleField.MsgManager.Publish(MsgType.BeforeHeroHurtTrigger, unit.Id, virDamage);
        }

        /// <summary>
        /// Only main skills on living targets apply skill buffs. Enemy-side skills release
        /// SkillTarget buffs and an extra SkillEnemy buff on real enemies; friendly skills release
        /// SkillSelf buffs and an extra SkillSelf buff on non-enemies.
        /// </summary>
        private void OnSkilledTarget(long releaseID, SubUnit target)
        {
            if (target == null || target.IsDie)
                return;
            if (BattleField.UnAvailableSkill(releaseID))
                return;
            SkillData skillData = BattleField.SkillRelease.Get(releaseID).Query<SkillData>("SkillData");
            // 非主技能
            if (!skillData.IsMainSkill)
                return;
            // 判断技能的归属--本方对敌方或本方对我友方
            if (skillData.Config.IsEnemy)
            {
                // 本方对敌方
                SingleComponent<BuffHelper>.Instance.ReleaseBuff(BattleField, skillData.Unit.Id, target.Id, MethodTriggerType.SkillTarget);
                // RealCamp is compared so that the extra buff only lands when the target's actual
                // camp matches the skill's intent.
                if (skillData.Unit.EnemyCamp == target.RealCamp)
                {
                    AddEnemyBuff(skillData, target);
                }
            }
            else
            {
                // 本方对我友方
                SingleComponent<BuffHelper>.Instance.ReleaseBuff(BattleField, skillData.Unit.Id, target.Id, MethodTriggerType.SkillSelf);
                if (skillData.Unit.EnemyCamp != target.RealCamp)
                {
                    AddSelfBuff(skillData, target);
                }
            }
        }

        /// <summary>
        /// 添加敌方Buff
        /// </summary>
        private void AddEnemyBuff(SkillData skillData, SubUnit target)
        {
            // The caster's SkillEnemy buff names the buff to give under "Buff" in its Other data;
            // a new buff from that config is created with the same Value and added to the target.
            BuffData buff = skillData.Unit.BuffComponent.GetBuff(BuffType.SkillEnemy);
            if (buff != null)
            {
                int buffId = buff.Other.QueryInt("Buff", 0);
                BuffData buffData = BuffData.Create(UnitBuffConfigCategory.Instance.Get(buffId));
                buffData.Value = buff.Value;
                SingleComponent<BuffHelper>.Instance.AddBuff(buffData, target);
            }
        }
        /// <summary>
        /// 添加我方Buff
        /// </summary>
        private void AddSelfBuff(SkillData skillData, SubUnit target)
        {
            // Same as AddEnemyBuff but driven by the caster's SkillSelf buff.
            BuffData buff = skillData.Unit.BuffComponent.GetBuff(BuffType.SkillSelf);
            if (buff != null)
            {
                int buffId = buff.Other.QueryInt("Buff", 0);
                BuffData buffData = BuffData.Create(UnitBuffConfigCategory.Instance.Get(buffId));
                buffData.Value = buff.Value;
                SingleComponent<BuffHelper>.Instance.AddBuff(buffData, target);
            }
        }

        /// <summary>
        /// A null team is ignored; otherwise the total HP display is told to refresh.
        /// </summary>
        protected virtual void OnRefreshTeamHp(TeamData teamData, int value, bool isInit)
        {
            if (teamData == null)
                return;
            BattleField.MsgManager.Publish(MsgType.UpdateTotalHp, teamData);
        }

        /// <summary>
        /// Adds the new enemy's HP to its team's maximum during battle; in boss-damage battles only
        /// the boss counts.
        /// </summary>
        protected virtual void OnAddNewEnemy(int value, long id)
        {
            if (!BattleField.InBattle)
            {
                return;
            }
            SubUnit unit = BattleField.GetUnit(id, true);
            if (unit?.BattleTeamData == null)
                return;
            if (BattleField.IsBossDamage)
            {
                if (BattleField.Boss == null || unit != BattleField.Boss)
                {
                    return;
                }
            }
            unit.BattleTeamData.BattleMaxHp += value;
        }

        private void OnAfterUnitDie(long id)
        {
            if (!BattleField.InBattle)
            {
                return;
            }
        }

        /// <summary>
        /// Counts deaths of non-item units per camp and frees the near land marker if it pointed at
        /// this unit; ClearUnitRecord is the method that frees all eight markers.
        /// </summary>
        protected virtual void OnUnitDie(long id)
        {
            if (!BattleField.InBattle)
            {
                return;
            }
            SubUnit unit = BattleField.GetUnit(id, true);
            if (unit != null)
            {
                if (unit.UnitData.Race != UnitRace.Item)
                {
                    if (unit.UnitData.IsEnemy)
                    {
                        EnemyDieNum ++;
                    }
                    else
                    {
                        PlayerDieNum ++;
                    }
                    if (m_NearPlayerLandUnit == unit)
                    {
                        m_NearPlayerLandUnit = null;
                    }
                    else if (m_NearEnemyLandUnit == unit)
                    {
                        m_NearEnemyLandUnit = null;
                    }
                }
            }
        }

        /// <summary>
        /// Only the first result counts; later over events are ignored once FinalState is set.
        /// AlwaysWin turns any result into a win.
        /// </summary>
        protected virtual void OnBattleOver(bool isWin, bool isContinue)
        {
            if (FinalState != BattleState.None)
                return;
            isWin = isWin || BattleField.AlwaysWin;
               
            FinalState = isWin ? BattleState.WinOver : BattleState.LoseOver;
            BattleField.RefreshBattleOver();
        }

        /// <summary>
        /// Each id holds at most one action: an earlier one is unsubscribed from the multicast
        /// before the new one is added.
        /// </summary>
        private void OnAddBattleUpdateAction(long id, Action<SubUnit> action)
        {
            if (m_BattleUpdateAction.ContainsKey(id) && m_BattleUpdateAction[id] != null)
            {
                m_UpdateAction -= m_BattleUpdateAction[id];
            }
            m_BattleUpdateAction[id] = action;
            m_UpdateAction += action;
        }

        /// <summary>
        /// Unknown ids are ignored; a known id is unsubscribed and forgotten.
        /// </summary>
        private void OnRemoveBattleUpdateAction(long id)
        {
            if(m_BattleUpdateAction.ContainsKey(id))
            {
                if (m_BattleUpdateAction[id] != null)
                {
                    m_UpdateAction -= m_BattleUpdateAction[id];
                }
                m_BattleUpdateAction.Remove(id);
            }
        }

        /// <summary>
        /// Enemy-side entries are logged at Warn level, others at None.
        /// </summary>
        public void AddLog(string content, bool isEnemy, bool isClient = false, bool noPrint = false)
        {
            AddLog(content, isEnemy ? (int)LogLevel.Warn : (int)LogLevel.None, isClient, noPrint);
        }
        /// <summary>
        /// Explore battles never log. Level 99 from non-client callers goes only to m_Logs.
        /// Everything else needs RecordLog, a non-client call and an existing detail builder, and
        /// is written with a level tag and the current frame number.
        /// </summary>
        public virtual void AddLog(string content, int logLevel = 0, bool isClient = false, bool isLogData = false)
        {
            if (string.IsNullOrEmpty(content) || BattleField.BattleType == BattleType.Explore)
                return;
            if (!isClient && logLevel == 99)
            {
                m_Logs?.AppendLine(content);
                return;
            }
            if (!RecordLog || isClient)
                return;
            if (m_DetailLogs == null)
                return;
            // An unlisted level gets no tag, only the frame line.
            switch (logLevel)
            {
                case (int)LogLevel.None: m_DetailLogs.Append("[None]  ~ "); break;
                case (int)LogLevel.Info: m_DetailLogs.Append("[Info]  ~ "); break;
                case (int)LogLevel.Warn: m_DetailLogs.Append("[Warn]  ~ "); break;
                case (int)LogLevel.Error: m_DetailLogs.Append("[Error] ~ "); break;
            }
            m_DetailLogs.AppendLine($"第{BattleField.FrameTimer.FrameCount}帧: {content}");
        }

        public virtual string GetLog()
        {
            return m_BattleDb?.ToString() ?? string.Empty;
        }
        /// <summary>
        /// Full result record: battle db plus damage stats, final seed and enemy kill count, with
        /// "fwave" only past wave 1 and "IsReplay" only for replays. CopyBattleResult reads the
        /// same keys.
        /// </summary>
        public DData GetFullLog()
        {
            DData db = new DData();
            db.Copy(m_BattleDb);
            db.SetData("stat", BattleField.DamageCount.Export());
            db.SetLong("fseed", FinalSeed);
            // GetDieNum(false) returns EnemyDieNum, the enemies the player killed.
            db.SetInt("killenemy", GetDieNum(false));
            if (Wave > 1)
            {
                db.SetInt("fwave", Wave);
            }
            if (BattleField.IsReplay)
            {
                db.SetBoolean("IsReplay", true);
            }
            return db;
        }

        /// <summary>
        /// m_BLog is a scratch buffer: Set replaces it, Add appends to it, AddBLog flushes it into
        /// AddLog with a prefix without clearing it, and Clear empties it.
        /// </summary>
        public virtual void BLog_Clear()
        {
            if (m_BLog == null)
                return;
            m_BLog.Clear();
        }

        public virtual void BLog_Set(string content)
        {
            // Set and Add do nothing while battle logging is off, so AddBLog then finds nothing to
            // write.
            if (!GlobalConstant.PrintBattleLog)
                return;
            if (m_BLog == null)
            {
                m_BLog = new StringBuilder();
            }
            m_BLog.Clear();
            if (string.IsNullOrEmpty(content))
                return;
            m_BLog.Append(content);
        }

        public virtual void BLog_Add(object content)
        {
            if (!GlobalConstant.PrintBattleLog)
                return;
            if (m_BLog == null)
            {
                m_BLog = new StringBuilder();
            }
            m_BLog.Append(content);
        }

        public void AddBLog(string pref, bool isEnemy, bool isClient = false, bool noPrint = false)
        {
            AddBLog(pref, isEnemy ? (int)LogLevel.Warn : (int)LogLevel.None, isClient, noPrint);
        }

        /// <summary>
        /// Skips when the buffer is empty, so a prefix is never logged alone.
        /// </summary>
        public void AddBLog(string pref, int logLevel = 0, bool isClient = false, bool noPrint = false)
        {
            if (m_BLog == null || m_BLog.Length <= 0)
                return;
            AddLog(pref + m_BLog?.ToString(), logLevel, isClient, noPrint);
        }

        /// <summary>
        /// m_HalfDist is half of m_Dist, the column width used for binning x positions.
        /// </summary>
        private Fix64 m_HalfDist = Fix64.inverse_1_3;
        private Fix64 m_Dist = Fix64.inverse_1_3 * 2;
        private StringBuilder m_BLog;

        /// <summary>
        /// Zeroes every column bin for both camps and layers and floors 1 to 3 for both camps.
        /// </summary>
        private void InitRecord()
        {
            m_LandNum = new Dictionary<int, int>();
            m_EnemyLandNum = new Dictionary<int, int>();
            m_AirNum = new Dictionary<int, int>();
            m_EnemyAirNum = new Dictionary<int, int>();
            m_FloorNum = new Dictionary<int, int>();
            m_EnemyFloorNum = new Dictionary<int, int>();
            m_Num = m_EnemyNum = 0;
            for (int x = -m_MaxX; x <= m_MaxX; x++)
            {
                m_LandNum[x] = 0;
                m_EnemyLandNum[x] = 0;
                m_AirNum[x] = 0;
                m_EnemyAirNum[x] = 0;
            }
            for (int height = 1; height <= 3; height++)
            {
                m_FloorNum[height] = 0;
                m_EnemyFloorNum[height] = 0;
            }
        }
        private void DisposeRecord()
        {
            m_NearPlayerLandUnit = null;
            m_NearEnemyLandUnit = null;
            m_NearPlayerAirUnit = null;
            m_NearEnemyAirUnit = null;
            m_FarPlayerLandUnit = null;
            m_FarEnemyLandUnit = null;
            m_FarPlayerAirUnit = null;
            m_FarEnemyAirUnit = null;
            m_LandNum = null;
            m_EnemyLandNum = null;
            m_AirNum = null;
            m_EnemyAirNum = null;
            m_FloorNum = null;
            m_EnemyFloorNum = null;
        }

        /// <summary>
        /// Frees every near or far marker that points at the unit so queries stop returning it.
        /// </summary>
        public void ClearUnitRecord(SubUnit unit)
        {
            // EnemyLand
            if (m_NearEnemyLandUnit == unit)
            {
                m_NearEnemyLandUnit = null;
            }
            if (m_NearPlayerLandUnit == unit)
            {
                m_NearPlayerLandUnit = null;
            }

            // EnemyAir
            if (m_NearPlayerAirUnit == unit)
            {
                m_NearPlayerAirUnit = null;
            }
            if (m_NearEnemyAirUnit == unit)
            {
                m_NearEnemyAirUnit = null;
            }
            // EnemyLand
            if (m_FarEnemyLandUnit == unit)
            {
                m_FarEnemyLandUnit = null;
            }
            // PlayerLand
            if (m_FarPlayerLandUnit == unit)
            {
                m_FarPlayerLandUnit = null;
            }

            // EnemyAir
            if (m_FarPlayerAirUnit == unit)
            {
                m_FarPlayerAirUnit = null;
            }
            // EnemyAir
            if (m_FarEnemyAirUnit == unit)
            {
                m_FarEnemyAirUnit = null;
            }
        }
        /// <summary>
        /// Unselectable units, and dead ones in explore battles, release their markers. Others
        /// compete for the markers of their camp and layer, and then the column and floor counts
        /// are refreshed.
        /// </summary>
        private void OnUnitUpdateRecord(SubUnit unit)
        {
            if (unit == null)
                return;
            if (unit.CantSelected || (unit.BattleType == BattleType.Explore && unit.IsDie))
            {
                ClearUnitRecord(unit);
            }
            else
            {
                if (unit.UnitData == null)
                    return;
                // Player units sit toward smaller x and enemies toward larger x: for enemies, near
                // is the smallest x and far the largest; for the player, the reverse.
                if (unit.UnitData.IsEnemyNow)
                {
                    if (unit.UnitData.Site == (int)UnitSite.Air)
                    {
                        // 敌方空中单位
                        if (m_NearEnemyAirUnit == null || m_NearEnemyAirUnit.CantSelected || unit.Position.x < m_NearEnemyAirUnit.Position.x) // 从左向右
                        {
                            m_NearEnemyAirUnit = unit;
                        }
                        if (m_FarEnemyAirUnit == null || m_FarEnemyAirUnit.CantSelected || unit.Position.x > m_FarEnemyAirUnit.Position.x) // 从右向左
                        {
                            m_FarEnemyAirUnit = unit;
                        }
                    }
                    else
                    {
                        // 敌方地面单位
                        if (m_NearEnemyLandUnit == null || m_NearEnemyLandUnit.CantSelected || unit.Position.x < m_NearEnemyLandUnit.Position.x) // 从左向右
                        {
                            m_NearEnemyLandUnit = unit;
                        }
                        if (m_FarEnemyLandUnit == null || m_FarEnemyLandUnit.CantSelected || unit.Position.x > m_FarEnemyLandUnit.Position.x) // 从右向左
                        {
                            m_FarEnemyLandUnit = unit;
                        }
                    }
                }
                else
                {
                    if (unit.UnitData.Site == (int)UnitSite.Air)
                    {
                        // 我方空中单位
                        if (m_NearPlayerAirUnit == null || m_NearPlayerAirUnit.CantSelected || unit.Position.x > m_NearPlayerAirUnit.Position.x) // 从右向左
                        {
                            m_NearPlayerAirUnit = unit;
                        }
                        if (m_FarPlayerAirUnit == null || m_FarPlayerAirUnit.CantSelected || unit.Position.x < m_FarPlayerAirUnit.Position.x) // 从左向右
                        {
                            m_FarPlayerAirUnit = unit;
                        }
                    }
                    else
                    {
                        // 我方地面单位
                        if (m_NearPlayerLandUnit == null || m_NearPlayerLandUnit.CantSelected || unit.Position.x > m_NearPlayerLandUnit.Position.x) // 从右向左
                        {
                            m_NearPlayerLandUnit = unit;
                        }
                        if (m_FarPlayerLandUnit == null || m_FarPlayerLandUnit.CantSelected || unit.Position.x < m_FarPlayerLandUnit.Position.x) // 从左向右
                        {
                            m_FarPlayerLandUnit = unit;
                        }
                    }
                }
            }
            // Called for every unit, including released ones, so their counts can be removed too.
            RefreshUnitNums(unit);
        }

        public void RefreshUnitNums(SubUnit unit) 
        {
            RefreshUnitNums(unit, true);
        }
        /// <summary>
        /// Moves a unit's count from its last recorded position to its current one. With isAdd
        /// false, or for an unselectable unit, it only removes. Invincible units and units without
        /// battle data are never counted.
        /// </summary>
        public void RefreshUnitNums(SubUnit unit, bool isAdd)
        {
            if(unit.BattleData == null || unit.BattleUnitData == null || unit.BattleUnitData.IsInvincible)
            {
                return;
            }
            bool noRecord = unit.CantSelected || unit.BattleType == BattleType.Explore && unit.IsDie;
            isAdd = isAdd && !noRecord;
            Fix3 newPos = unit.Position;
            // Positions are stored relative to MoveX; the More queries add MoveX back when turning
            // a bin into x.
            newPos.x = newPos.x - BattleField.MoveX;
            // 移除数据
            if (unit.BattleData.ExistKey("BattleRecordPos"))
            {
                Fix3 oldPos = unit.BattleData.QueryFix3("BattleRecordPos");
                // DefaultFix3 marks "not counted", so there is nothing to remove.
                if (oldPos != GlobalConstant.DefaultFix3)
                {
                    // An unchanged position is left alone, so the count is neither removed nor
                    // re-added.
                    if (isAdd && oldPos == newPos)
                        return;
                    RefreshUnitNum(unit, oldPos, false);
                }
            }
            if (isAdd)
            {
                // The floor is refreshed after the old entry is removed and before the new one is
                // added, so the removal uses the floor value from before this refresh.
                unit.BattleUnitData?.RefreshFloor(newPos);
                RefreshUnitNum(unit, newPos, true);
                unit.BattleData.SetOther("BattleRecordPos", newPos);
            }
            else
            {
                unit.BattleData.SetOther("BattleRecordPos", GlobalConstant.DefaultFix3);
            }

        }
        private void RefreshUnitNum(SubUnit unit, Fix3 pos, bool isAdd)
        {
            if (unit.BattleUnitData == null || unit.BattleUnitData.IsInvincible)
            {
                return;
            }
            // Rounds to the nearest bin, halves away from zero, by adding half a width in the
            // sign's direction and truncating. With width d, x = 1.2d gives 1.7, so bin 1. x =
            // -0.4d gives -0.9, which truncates to bin 0.
            Fix64 recordX = pos.x;
            if (recordX >= 0)
            {
                recordX += m_HalfDist;
            }
            else
            {
                recordX -= m_HalfDist;
            }
            int iPosX = (int)(recordX / m_Dist);
            int iPosFloor = unit.BattleUnitData.RealFloor;
            Dictionary<int, int> recordDict, recordFloor;
            if (unit.IsEnemyNow)
            {
                recordDict = unit.UnitData.Site == (int)UnitSite.Air ? m_EnemyAirNum : m_EnemyLandNum;
                recordFloor = m_EnemyFloorNum;
                // Totals change even when the position falls outside the column bins.
                m_EnemyNum += isAdd ? 1 : -1;
            }
            else
            {
                recordDict = unit.UnitData.Site == (int)UnitSite.Air ? m_AirNum : m_LandNum;
                recordFloor = m_FloorNum;
                m_Num += isAdd ? 1 : -1;
            }
            // Only floors 1 to 3 are counted; other floor values are skipped.
            if (recordFloor.ContainsKey(iPosFloor))
            {
                if (isAdd)
                {
                    recordFloor[iPosFloor]++;
                }
                else
                {
                    recordFloor[iPosFloor]--;
                }
            }
            // Positions beyond ±m_MaxX bins update totals and floors but no column.
            if (!recordDict.ContainsKey(iPosX))
            {
                return;
            }
            if (isAdd)
            {
                recordDict[iPosX]++;
            }
            else
            {
                recordDict[iPosX]--;
            }
        }
        /// <summary>
        /// Returns the x of the most crowded land column. The strict comparison keeps the leftmost
        /// on ties, and with no units it returns bin 0, which is MoveX.
        /// </summary>
        public Fix64 GetLandMoreX(bool isEnemy)
        {
            int iMoreX = 0;
            int maxValue = 0;
            Dictionary<int, int> records = isEnemy ? m_EnemyLandNum : m_LandNum;
            for (int x = -m_MaxX; x <= m_MaxX; x++)
            {
                if (maxValue < records[x])
                {
                    maxValue = records[x];
                    iMoreX = x;
                }
            }
            return iMoreX * m_Dist + BattleField.MoveX;
        }
        /// <summary>
        /// Same as GetLandMoreX for air units.
        /// </summary>
        public Fix64 GetAirMoreX(bool isEnemy)
        {
            int iMoreX = 0;
            int maxValue = 0;
            Dictionary<int, int> records = isEnemy ? m_EnemyAirNum : m_AirNum;
            for (int x = -m_MaxX; x <= m_MaxX; x++)
            {
                if (maxValue < records[x])
                {
                    maxValue = records[x];
                    iMoreX = x;
                }
            }
            return iMoreX * m_Dist + BattleField.MoveX;
        }
        public int GetAllNum(bool isEnemy)
        {
            return isEnemy ? m_EnemyNum : m_Num;
        }
        /// <summary>
        /// Sums the column bins of one camp and layer, so units outside the bins are not included,
        /// unlike GetAllNum(bool).
        /// </summary>
        public int GetAllNum(bool isEnemy, bool isLand)
        {
            int num = 0;
            Dictionary<int, int> recordLand;
            if (isLand)
            {
                recordLand = isEnemy ? m_EnemyLandNum : m_LandNum;
            }
            else
            {
                recordLand = isEnemy ? m_EnemyAirNum : m_AirNum;
            }
            for (int x = -m_MaxX; x <= m_MaxX; x++)
            {
                num += recordLand[x];
            }
            return num;
        }

        /// <summary>
        /// 检测某阵营在线路上的数量
        /// 最多的线路
        /// </summary>
        /// <param name="isEnemy">是否检测敌方的阵营 true:敌方 false：我方</param>
        /// <param name="isLand">输出检测最适合的线路 true：地面  false：空中</param>
        public Fix64 GetAllMoreX(bool isEnemy, out bool isLand)
        {
            // Picks the column with the most land plus air units, leftmost on ties. isLand starts
            // false and is set to true whenever a new maximum bin holds more land than air units.
            int iMoreX = 0;
            int maxValue = 0;
            Dictionary<int, int> recordLand = isEnemy ? m_EnemyLandNum : m_LandNum;
            Dictionary<int, int> recordAir = isEnemy ? m_EnemyAirNum : m_AirNum;

            isLand = false;
            for (int x = -m_MaxX; x <= m_MaxX; x++)
            {
                int totalNum = recordLand[x] + recordAir[x];
                if (maxValue < totalNum)
                {
                    maxValue = totalNum;
                    iMoreX = x;
                    if(recordAir[x] < recordLand[x])
                        isLand = true;
                }
            }
            return iMoreX * m_Dist + BattleField.MoveX;
        }

        /// <summary>
        /// Writes the totals, floors 1 to 3 and each column's land|air counts for both camps to the
        /// error log.
        /// </summary>
        public void PrintFloorNum()
        {
            if (m_FloorNum == null || m_EnemyFloorNum == null)
                return; 
            string log = string.Empty;
            log += $"敌方: 总|{m_EnemyNum} 地面|{m_EnemyFloorNum[1]}，中间|{m_EnemyFloorNum[2]}，高空|{m_EnemyFloorNum[3]}";
            log += "\n";
            log += $"我方: 总|{m_Num} 地面|{m_FloorNum[1]}，中间|{m_FloorNum[2]}，高空|{m_FloorNum[3]}";
            log += $"\n分布情况（地面|空中）：";
            log += $"\n坐标：";
            for (int x = -m_MaxX; x <= m_MaxX; x++)
            {
                log += $"{(x * m_Dist + BattleField.MoveX).Format(2, false)}  ";
            }
            log += "\n敌方：";
            for (int x = -m_MaxX; x <= m_MaxX; x++)
            {
                log += $"{m_EnemyLandNum[x]}|{m_EnemyAirNum[x]}  ";
            }
            log += "\n我方：";
            for (int x = -m_MaxX; x <= m_MaxX; x++)
            {
                log += $"{m_LandNum[x]}|{m_AirNum[x]}  ";
            }
            Log.Error(log);
        }

        /// <summary>
        /// 获取最近地面单位
        /// </summary>
        /// <param name="isEnemy">自身非敌方【找敌方最近】，自身是敌方【反之】</param>
        public SubUnit GetNearLandUnit(bool isEnemy)
        {
            // The argument describes the caller: an enemy caller gets the player's nearest unit, a
            // player caller the enemy's.
            return isEnemy ? m_NearPlayerLandUnit : m_NearEnemyLandUnit;
        }
        /// <summary>
        /// 获取最近空中单位
        /// </summary>
        /// <param name="isEnemy">自身非敌方【找敌方最近】，自身是敌方【反之】</param>
        public SubUnit GetNearAirUnit(bool isEnemy)
        {
            return isEnemy ? m_NearPlayerAirUnit : m_NearEnemyAirUnit;
        }
        /// <summary>
        /// Picks whichever of the near land and air markers is closer to the other side, by larger
        /// x for player units and smaller x for enemies. A missing or shared marker falls back to
        /// the other one.
        /// </summary>
        public SubUnit GetNearUnit(bool isEnemy)
        {
            var unit1 = isEnemy ? m_NearPlayerLandUnit : m_NearEnemyLandUnit;
            var unit2 = isEnemy ? m_NearPlayerAirUnit : m_NearEnemyAirUnit;
            if (unit1 == null || unit1 == unit2)
            {
                return unit2;
            }
            else if (unit2 == null)
            {
                return unit1;
            }
            else
            {
                if (isEnemy)
                {
                    return unit1.Position.x > unit2.Position.x ? unit1 : unit2;
                }
                else
                {
                    return unit1.Position.x < unit2.Position.x ? unit1 : unit2;
                }
            }

        }
        /// <summary>
        /// 获取最远地面单位
        /// </summary>
        /// <param name="isEnemy">自身非敌方【找敌方最近】，自身是敌方【反之】</param>
        public SubUnit GetFarLandUnit(bool isEnemy)
        {
            return isEnemy ? m_FarPlayerLandUnit : m_FarEnemyLandUnit;
        }
        /// <summary>
        /// 获取最远空中单位
        /// </summary>
        /// <param name="isEnemy">自身非敌方【找敌方最近】，自身是敌方【反之】</param>
        public SubUnit GetFarAirUnit(bool isEnemy)
        {
            return isEnemy ? m_FarPlayerAirUnit : m_FarEnemyAirUnit;
        }

        /// <summary>
        /// Mirror of GetNearUnit: the far marker furthest back, by smaller x for player units and
        /// larger x for enemies.
        /// </summary>
        public SubUnit GetFarUnit(bool isEnemy)
        {
            var unit1 = isEnemy ? m_FarPlayerLandUnit : m_FarEnemyLandUnit;
            var unit2 = isEnemy ? m_FarPlayerAirUnit : m_FarEnemyAirUnit;
            if (unit1 == null || unit1 == unit2)
            {
                return unit2;
            }
            else if (unit2 == null)
            {
                return unit1;
            }
            else
            {
                if (isEnemy)
                {
                    return unit1.Position.x < unit2.Position.x ? unit1 : unit2;
                }
                else
                {
                    return unit1.Position.x > unit2.Position.x ? unit1 : unit2;
                }
            }
        }
        /// <summary>
        /// 某个高度的单位最多
        /// </summary>
        public int GetMaxUnitFloor(bool isEnemy)
        {
            // Returns floor 1, 2 or 3 with the most units, the lowest on ties, or 0 when all are
            // empty.
            Dictionary<int, int> recordFloor = isEnemy ? m_EnemyFloorNum : m_FloorNum;
            int result = 0;
            int maxValue = 0;
            for (int height = 1; height <= 3; height++)
            {
                int value = recordFloor[height];
                if (maxValue < value)
                {
                    maxValue = value;
                    result = height;
                }
            }
            return result;
        }
        /// <summary>
        /// Floors outside the counted range report 0.
        /// </summary>
        public int GetFloorNum(bool isEnemy, int floor)
        {
            Dictionary<int, int> recordFloor = isEnemy ? m_EnemyFloorNum : m_FloorNum;
            if (recordFloor.TryGetValue(floor, out var value))
            {
                return value;
            }
            return 0;
        }

        /// <summary>
        /// Both the recorded seed and the fight random are reseeded, so the same seed replays the
        /// same draws.
        /// </summary>
        public void SetSeed(long seed)
        {
            Seed = seed;
            m_FightRandom.SetSeed(seed);
        }

        /// <summary>
        /// Picks the chapter by battle type. Some types use the profile chapter, others a fixed
        /// chapter number, and the listed PvP-style types keep the current one. Some types also
        /// compute a weak-level index stored as "cacheDay", and secret-map battles get their
        /// attribute table.
        /// </summary>
        public void InitPlayer(Player player)
        {
            if (player == null)
                return;
            Player = player;
            int cacheDay = 0;
            switch (BattleField.BattleType)
            {
                case BattleType.DailyBoss:
                    Chapter = player.Profile.BattleChapter;
                    Other.SetInt("BossID", DailyBossConfig.GetDailyBossId(-1));
                    break;
                case BattleType.LegionBoss:
                    Chapter = player.Profile.BattleChapter;
                    break;
                case BattleType.CarnivalDungeon:
                    Chapter = 91000;
                    break;
                case BattleType.CarnivalDungeonBoss:
                    Chapter = 91000;
                    break;
                case BattleType.Tower:
                    Chapter = 50000;
                    cacheDay = RoleExtension.GetBattleLevelWeakIndex(player.Role, BattleType.Tower, player.Profile.TowerLevel);
                    break;
                case BattleType.SecretMap:
                    Dictionary<string, Fix64> attrDict = SecretMapInfoExtension.GetAttrDict(player.SecretMapInfo);
                    if (attrDict == null)
                        break;
                    DData attrDb = new DData();
                    // Attribute values are copied into a DData keyed by name and attached to the
                    // secret-map battle field.
                    attrDict.Foreach((key, value) =>
                    {
                        attrDb.SetFix64(key, value);
                    });
                    (BattleField as SecretMapBattleField).Attrs = attrDb;
                    break;
                case BattleType.Lode:
                    Chapter = 70000;
                    break;
                case BattleType.LodeBoss:
                    Chapter = 90000;
                    cacheDay = RoleExtension.GetBattleLevelWeakIndex(player.Role, BattleType.LodeBoss, player.Profile.LodeBossLevel);
                    break;
                case BattleType.ExercisePve:
                    Chapter = 80000;
                    break;
                case BattleType.Tohno:
                case BattleType.TohnoTower:
                    Chapter = 95000;
                    break;
                case BattleType.Kuroshio:
                case BattleType.KuroshioJoy:
                    Chapter = player.Profile.BattleChapter;
                    break;
                case BattleType.DiamondAdv:
                    Chapter = 100000;
                    break;
                case BattleType.ThemeDisplay:
                    Chapter = 110000;
                    break;
                case BattleType.HomeGuard:
                    Chapter = 115000;
                    break;
                case BattleType.DiceMapPvp:
                    Chapter = 120000;
                    break;
                case BattleType.TrialTowerSingle:
                    Chapter = 125000;
                    break;
                case BattleType.TrialTowerAll:
                    Chapter = 180000;
                    break;
                case BattleType.ThemeHeroPVP:
                    Chapter = 260000;
                    break;
                case BattleType.Rift:
                    Chapter = 270000;
                    break;
                case BattleType.Normal:
                    Chapter = player.Profile.BattleChapter;
                    cacheDay = RoleExtension.GetBattleLevelWeakIndex(player.Role, BattleType.Normal, player.TotalPassLevel);
                    break;
                case BattleType.PvEDisplay:
                    Chapter = 900000;
                    break;
                case BattleType.HeroPoetry:
                    Chapter = 280000;
                    break;
                case BattleType.HolyVault:
                    Chapter = 290000;
                    break;
                case BattleType.Ladder:
                case BattleType.Abyss:
                case BattleType.Duel:
                case BattleType.LegionWar:
                case BattleType.LegionWarRaid:
                case BattleType.RallyMatch:
                case BattleType.LegionCup:
                case BattleType.PlayerTest:
                    break;
                default:
                    Chapter = player.Profile.BattleChapter;
                    break;
            }
            // A specific level type overrides whatever chapter the switch chose.
            if (BattleField.LevelType != LevelType.Other)
            {
                Chapter = (int)BattleField.LevelType;
            }
            // A cacheDay of zero or less is not stored in the fill log.
            if (cacheDay > 0)
            {
                BattleField.FillLogDb.SetInt("cacheDay", cacheDay);
            }
        }

        /// <summary>
        /// A null or empty list is replaced by one false entry per TacticsSet value.
        /// </summary>
        public void InitTactics(List<bool> list)
        {
            if(list == null || list.Count == 0)
            {
                list = new List<bool>();
                foreach (var v in Enum.GetValues(typeof(TacticsSet)))
                {
                    TacticsSet item = (TacticsSet)v;
                    list.Add(false);
                }
            }
            TacticsSets = list;
        }

        /// <summary>
        /// Tactics classed as auto only read as on when AutoBattle is also on, unless isAuto is
        /// false.
        /// </summary>
        public bool GetTacticsSet(TacticsSet tactics, bool isAuto = true)
        {
            if (isAuto)
            {
                if (SingleComponent<CollectionUtil>.Instance.IsAuto(tactics) && !GetTacticsSetEx(TacticsSet.AutoBattle))
                {
                    return false;
                }
            }

            return GetTacticsSetEx(tactics);
        }

        private bool GetTacticsSetEx(TacticsSet tactics)
        {
            int index = (int)tactics;
            // Indexes outside the list read as off.
            return TacticsSets != null && TacticsSets.Count > index && TacticsSets[index];
        }

        /// <summary>
        /// Sets every tactic from the start of the enum up to SkillRelease; enumeration stops at
        /// the first value above it.
        /// </summary>
        public void SetTacticsSetAuto(bool isCheck)
        {
            if(TacticsSets.Count == 0)
            {
                InitTactics(null);
            }
            foreach (var v in Enum.GetValues(typeof(TacticsSet)))
            {
                TacticsSet model = (TacticsSet)v;
                if ((int)model > (int)TacticsSet.SkillRelease) break;
                TacticsSets[(int)model] = isCheck;
            }
        }
        /// <summary>
        /// Grows the list with false entries so that index is valid before setting it.
        /// </summary>
        public void SetTacticsSet(TacticsSet tactics, bool isCheck)
        {
            int index = (int)tactics;
            for (int i = TacticsSets.Count; i <= index; i++) TacticsSets.Add(false);
            if (TacticsSets[index] == isCheck) return;
            TacticsSets[(int)tactics] = isCheck;
        }

        public DData GetData(bool isEnemy)
        {
            return isEnemy ? EnemyData : PlayerData;
        }
        /// <summary>
        /// Runs the registered per-id update actions for the unit, then updates the unit records. A
        /// unit without data is reported but still passed on.
        /// </summary>
        public void OnUnitUpdate(SubUnit unit)
        {
            if (m_UpdateAction != null)
            {
                if (unit.UnitData == null)
                {
                    Log.Error("未死亡数据为空！");
                }
                m_UpdateAction(unit);
            }
            OnUnitUpdateRecord(unit);
        }
        /// <summary>
        /// Perspective of the asking side: an enemy asks for player deaths, the player for enemy
        /// deaths.
        /// </summary>
        public int GetDieNum(bool isEnemy)
        {
            return isEnemy ? PlayerDieNum : EnemyDieNum;
        }

        /// <summary>
        /// Air limits combine MiddleLimit's x with AirLimit's y; every other site uses LandLimit.
        /// </summary>
        public Fix3 GetSiteLimit(int site, bool isMiddle = false)
        {
            if(site == (int)UnitSite.Air)
            {
                return Fix3.New(MiddleLimit.x, AirLimit.y);
            }
            return LandLimit;
        }

        /// <summary>
        /// Loads a finished result from a record: kills (falling back to "enemyDieNum"), final
        /// seed, wave (at least 1) and log index. IsJump then stops RecordCustomContinue from
        /// building a continue.
        /// </summary>
        public void CopyBattleResult(DData other)
        {
            EnemyDieNum = other.QueryInt("killenemy", other.QueryInt("enemyDieNum"));
            FinalSeed = other.QueryLong("fseed");
            Wave = Math.Max(1, other.QueryInt("fwave"));
            Other.SetString("FromLogIndex", other.QueryString("logIndex"));
            IsJump = true;
        }

        /// <summary>
        /// Marks the battle finished without going through OnOverBattle.
        /// </summary>
        public void SetBattleFinish()
        {
            FinalState = BattleState.Finish;
        }
    }
}
