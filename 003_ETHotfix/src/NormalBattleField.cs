/*
 * Runs a normal chapter and level battle. On entry it loads the level config, groups its detail
 * entries by wave into LevelDict and queues units to preload. Loading then turns those entries
 * into a time-ordered spawn list and walks it frame by frame, placing each enemy in a row and
 * moving the progress bar. OnEnterBattle has to run before OnLoad, because LoadLevel reads
 * LevelConfig and LevelDict. For loop-type battle kinds the list replays after loopTime until the
 * load token is cancelled or the battle is over.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 常规战斗
    /// </summary>
    public class NormalBattleField : BaseBattleField
    {
        /// <summary>
        /// Detail configs grouped by wave number, in the order of LevelConfig.Detail. LoadLevel
        /// finds entries by Wave and DetailIndex, so each list must keep its order between entry
        /// and loading.
        /// </summary>
        protected Dictionary<int, List<LevelDetailConfig>> LevelDict;
        /// <summary>
        /// Added to each detail's Level at spawn time and passed to the LoadLevel overload; here it
        /// is only reset to 0 on dispose.
        /// </summary>
        protected int ExtMonsterLv;

        /// <summary>
        /// 是否支持移动
        /// </summary>
        public override bool IsMoveEnter => true;

        /// <summary>
        /// Level of the first non-team detail whose unit is MonsterType.Orchin, found while the
        /// spawn list is built; stays 0 if there is none.
        /// </summary>
        public int EnemyLv { get; protected set; }

        public override BattleType BattleType => BattleType.Normal;

        public override TeamType TeamType => TeamType.Defence;

        /// <summary>
        /// 是否允许自动战斗
        /// </summary>
        public override bool BeforeBattleResult
        {
            get
            {
                // BattleType is overridable, so a subclass with another type never gets auto
                // battle from this getter.
                if (BattleType != BattleType.Normal) return false;
                var player = BattleInfo?.Player;
                if (player == null) return false;
                // Needs unlock 141, a chapter above 2, and a level that is not the last one or has
                // already been fought once; for example the last level of chapter 3 on its first
                // battle gives false.
                return player.IsUnlock(141) && BattleInfo.Chapter > 2 && (!IsLastLv || !player.Role.GetIsFirstBattle(BattleType));
            }
        }

        public override bool IsBossLv => SingleComponent<LevelHelper>.Instance.IsBossLv(BattleInfo.Chapter, BattleInfo.Level);

        public override bool IsLastLv => SingleComponent<LevelHelper>.Instance.IsLastLv(BattleInfo.Chapter, BattleInfo.Level);

        protected override void OnAwake()
        {
            base.OnAwake();
            LevelDict = new Dictionary<int, List<LevelDetailConfig>>();
        }

        /// <summary>
        /// Clears per-level state so a later battle on this instance starts from zero.
        /// </summary>
        protected override void OnDisposed()
        {
            base.OnDisposed();
            LevelConfig = null;
            this.LevelDict = null;
            this.ExtMonsterLv = 0;
            this.EnemyLv = 0;
        }

        public override void OverBattle()
        {
            StopLoad();
            base.OverBattle();
        }

        protected override void OnEnterBattle()
        {
            FillLogDb.SetInt("cpt", BattleInfo.Chapter);
            FillLogDb.SetInt("lv", BattleInfo.Level);
            LevelConfig = SingleComponent<LevelHelper>.Instance.GetLevel(BattleInfo.Chapter, BattleInfo.Level);
            Progress = Fix64.zero;
            CurWave = 1;
            var levelBuff = LevelBuffConfigCategory.Instance.Get(LevelConfig.Id);
            RefreshBattleBuff(levelBuff);
            // Cleared first so entering again does not add each detail a second time.
            LevelDict.Clear();
            for (int i = 0; i < LevelConfig.Detail.Length; i++)
            {
                LevelDetailConfig config = SingleComponent<LevelHelper>.Instance.GetDetail(BattleInfo.Chapter, LevelConfig.Detail[i]);
                if (config != null)
                {
                    if (config.IsTeam)
                    {
                        TeamConfig teamConfig = TeamConfigCategory.Instance.Get(config.UnitID);
                        var casConf = UnitConfigCategory.Instance.Get(teamConfig.Castle);
                        // BattleKind comes from the castle of each team detail, so the last team
                        // detail in the list decides it; Wall and AbyssTotems castles are queued
                        // for preload.
                        BattleKind = GetBattleKind(casConf);
                        if (BattleKind == BattleKind.Wall || BattleKind == BattleKind.AbyssTotems)
                        {
                            AddPreloadUnit(teamConfig.Castle);
                        }
                    }

                    int configWave = config.Wave;
                    if (!LevelDict.ContainsKey(configWave))
                    {
                        LevelDict[configWave] = new List<LevelDetailConfig>();
                    }

                    LevelDict[configWave].Add(config);
                    
                    // The unit config must exist before a detail's unit is queued for preload.
                    var unitConfig = UnitConfigCategory.Instance.Get(config.UnitID);
                    if (unitConfig != null && IsPreLoadUnit(config.UnitID))
                    {
                        AddPreloadUnit(config.UnitID);
                    }
                }
            }

            // Every normal level gets 180, set before the base entry logic runs.
            BattleTime = 180;

            base.OnEnterBattle();
        }

        protected override void OnLoad()
        {
            LoadLevel().Coroutine();
        }

        public override void FillData(DData data)
        {
            this.BattleInfo.Chapter = data.QueryInt("cpt", 0);
            this.BattleInfo.Level = data.QueryInt("lv", 0);
        }

        private async ETVoid LoadLevel()
        {
            try
            {
                // The level's spawn interval, converted by FixHelper.MicroSec; it is the gap added
                // before every wave after the first.
                int frameLimit = FixHelper.MicroSec(LevelConfig.Interval);
                Fix64 waveTime = Fix64.zero;
                // Filled by the LoadLevel overload with extra delays for each detail, indexed by
                // spawn number; DisposeId frees the arrays on cancellation or when loading ends.
                var randomTime = new Dictionary<LevelDetailConfig, IntArray>();
                void DisposeId()
                {
                    if (randomTime != null)
                    {
                        foreach (var item in randomTime.Values)
                        {
                            item.Dispose();
                        }
                        randomTime = null;
                    }
                }
                // The overload's return value becomes the enemies' max HP, and it reports spawn
                // time in waveTime; wave gaps are added next, so 3 waves with a frameLimit of 2000
                // add 4.
                SetEnemyMaxHp(LoadLevel(ExtMonsterLv, LevelDict, randomTime, out waveTime));
                waveTime += (LevelConfig.Wave - 1) * frameLimit / 1000;
                // Registered so that cancelling the load disposes the random-delay arrays, even
                // when this method has already returned early.
                LoadToken.Token.Register(() => { DisposeId(); });
                var hasMove = IsMoveEnter && !BattleInfo.Other.QueryBoolean("NoMove");
                // If preloading fails, nothing is spawned.
                if (!await BattleInfo.PreloadBattle(hasMove))
                {
                    return;
                }

                // Loop gap between passes; a team detail with delays replaces it with its first
                // delay.
                long loopTime = 5_000;
                // 怪出现的等级
                EnemyLv = 0;
                // 按照时间对怪进行排序
                List<BattleLoadInfo> loadList = new List<BattleLoadInfo>();
                // 每波刷怪的持续时间
                Dictionary<int, long> waveLoadTime = new Dictionary<int, long>();
                // Each spawn's Time is the last spawn time of the earlier waves, plus frameLimit
                // (zero for the first wave handled), plus its own delay. Example: wave 1 spawns at
                // 0, 1000 and 3000, so waveLoadTime[1] is 3000; wave 2 with a 500 delay and a
                // frameLimit of 2000 spawns at 5500, and its duration includes the 2000 gap.
                for (int i = 1, intervalTime = 0, waveWaitTime = 0; i <= LevelConfig.Wave; i++)
                {
                    if (!LevelDict.ContainsKey(i))
                    {
                        continue;
                    }
                    List<LevelDetailConfig> list = LevelDict[i];
                    // 得到结束时间
                    int num = 0;
                    waveLoadTime[i] = 0;
                    for (int j = 0; j < list.Count; j++)
                    {
                        LevelDetailConfig detail = list[j];
                        if (detail.IsTeam)
                        {
                            if (detail.Delay.Length > 0)
                            {
                                loopTime = FixHelper.MicroSec(detail.Delay[0]);
                            }
                            continue;
                        }
                        if (EnemyLv == 0)
                        {
                            var unitConfig = UnitConfigCategory.Instance.Get(detail.UnitID);
                            if (unitConfig != null && unitConfig.MonsterType == MonsterType.Orchin)
                            {
                                EnemyLv = detail.Level;
                            }
                        }
                        for (int n = 0; n < detail.Num; n++)
                        {
                            // Delays cycle by spawn number: with two delay entries, spawns 0, 2
                            // and 4 use the first and spawns 1 and 3 use the second.
                            int jj = detail.Delay.Length == 0 ? 0 : FixHelper.MicroSec(detail.Delay[n % detail.Delay.Length]);
                            if (randomTime != null)
                            {
                                jj += randomTime.ContainsKey(detail) && randomTime[detail].Count > n ? randomTime[detail][n] : 0;
                            }
                            var loadInfo = new BattleLoadInfo()
                            {
                                Wave = i,
                                DetailIndex = j,
                                Index = n,
                                Time = waveWaitTime + intervalTime + jj,
                            };
                            loadList.Add(loadInfo);
                            if (num < loadInfo.Time)
                            {
                                num = loadInfo.Time;
                            }
                        }
                    }
                    waveLoadTime[i] = num - waveWaitTime;
                    waveWaitTime = num;
                    intervalTime = frameLimit;
                }
                // Ordered by BattleLoadSort, so the loop below only waits for the gap between one
                // entry and the next.
                SortHelper.SortQ(loadList, BattleLoadSort);
                BattleInfo.AddLog($"Lv.{BattleInfo.Level} 敌人数量：{loadList.Count}，波数{LevelConfig.Wave}, 刷怪总时长: {waveTime} 循环时长：{loopTime * 1f / 1000f}", 0, !GlobalConstant.PrintBattleLog);
            // Each pass makes a new RandomX seeded with the level id, so row choices are the same
            // on every pass and every play of the level.
            loop:
                {
                    // 行间概率使用相同随机数
                    var random = new RandomX(LevelConfig.Id);
                    // 刷怪目标时间
                    long tarTime = 0;
                    // 刷怪当前时间
                    long curTime = 0;
                    // 总进度
                    Fix64 tarPro = Fix64.zero;
                    CurWave = 1;
                    for (int i = 0; i < loadList.Count; i++)
                    {
                        if (IsOver)
                        {
                            break;
                        }

                        var loadInfo = loadList[i];
                        LevelDetailConfig config = LevelDict[loadInfo.Wave][loadInfo.DetailIndex];
                        // Preload units are placed elsewhere, not by this spawn loop.
                        if (IsPreLoadUnit(config.UnitID))
                        {
                            continue;
                        }
                        int row = GetRow(random, loadInfo.Index, config);
                        // Wait only for the time left since the previous entry; tarTime holds the
                        // running total.
                        var setTime = loadInfo.Time - tarTime;
                        long curRealTime = 0;
                        while (setTime > curRealTime)
                        {
                            // One frame per step; returning false means the load token was
                            // cancelled.
                            if (!await FrameTimer.WaitAsync(0, LoadToken.Token))
                            {
                                return;
                            }
                            if (IsOver)
                            {
                                break;
                            }
                            // Spawn time moves at most MicroSec(0.2f) per frame and never past
                            // setTime, so it runs in frames, not wall-clock time.
                            long addTime = FixHelper.MicroSec(0.2f);
                            if (curRealTime + addTime > setTime)
                            {
                                addTime = setTime - curRealTime;
                            }
                            curRealTime += addTime;
                            tarTime += addTime;
                            // 更新进度条
                            curTime += addTime;
                            // Each wave fills an equal share of the bar (at least one share); a
                            // zero-length wave leaves the bar as it is.
                            if (waveLoadTime[CurWave] > 0)
                            {
                                // Example: 3 waves, waveLoadTime 3000, curTime 1500 and tarPro 0
                                // give 0 + 0.5 / 2 = 0.25.
                                Progress = tarPro + curTime*1f / waveLoadTime[CurWave] / System.Math.Max(1, LevelConfig.Wave - 1);
                                if (Progress > 1)
                                {
                                    Progress = Fix64.one;
                                }
                            }
                        }
                        if (IsOver)
                        {
                            break;
                        }
                        var lv = config.Level + ExtMonsterLv;
                        if (CurWave != config.Wave)
                        {
                            // When an entry starts a new wave, the bar jumps to that wave's share:
                            // wave 2 of 3 gives 0.5, and the time within the wave starts again.
                            tarPro = (config.Wave - 1) * Fix64.one / (LevelConfig.Wave - 1);
                            Progress = Fix64.Min(Fix64.one, tarPro);
                            curTime = 0;
                            // 本波刷怪结束
                        }
                        CurWave = config.Wave;

                        var enemyData = BattleUnit.CreateEnemyUnitData(config.UnitID, lv);
                        if (enemyData != null)
                        {
                            enemyData.SetSpecialValue(config.Other, true);

                            // LoadEnemy places the unit in the chosen row; the last boss spawned
                            // is kept in Boss.
                            var castle = BattleUnit.LoadEnemy(row, enemyData);
                            if (castle.IsBoss)
                            {
                                this.Boss = castle;
                            }

                            // Announces each spawn with its unit id and final level, including
                            // ExtMonsterLv.
                            MsgManager.Publish("MonsterAppear", config.UnitID, lv);
                            config = null;
                        }

                    }
                    CurWave++;

                    // A pass that waited for nothing (no loop gap and every spawn at time 0) is not
                    // repeated, since jumping back would spin without ever yielding.
                    if (IsLoopType(BattleKind) && !IsOver && (loopTime > 0 || tarTime > 0))
                    {
                        if (loopTime > 0)
                        {
                            if (!await FrameTimer.WaitAsync(loopTime, LoadToken.Token))
                            {
                                return;
                            }
                        }
                        // Cleared before the jump; the pass at the label makes a new seeded random
                        // and starts the bar again.
                        random = null;
                        tarPro = default;
                        goto loop;
                    }
                }
                // Reached for non-loop battles, and for loop battles once over or after a pass with
                // no wait in it; otherwise loop battles stay in the loop until cancelled.
                DisposeId();
                // Runs once spawning is finished, after the random-delay arrays are freed.
                RefreshLoadState();
                randomTime = null;
                waveTime = default;
                loadList = null;
                waveLoadTime = null;
            }
            catch (Exception e)
            {
                // The ETVoid coroutine has no caller to return an error to, so exceptions are only
                // logged here.
                Log.Error(e);
            }
        }

        /// <summary>
        /// Gives the unit of the level's first detail entry, or the castle of its team; without a
        /// level or details it uses the base result.
        /// </summary>
        public override int GetFirstEnemy()
        {
            if (LevelConfig != null)
            {
                if (LevelConfig.Detail.Length > 0)
                {
                    var detail = SingleComponent<LevelHelper>.Instance.GetDetail(BattleInfo.Chapter, LevelConfig.Detail[0]);
                    if (detail != null)
                    {
                        if (detail.IsTeam)
                        {
                            return TeamConfigCategory.Instance.Get(detail.UnitID).Castle;
                        }
                        return detail.UnitID;
                    }
                }
            }
            return base.GetFirstEnemy();
        }

        protected override bool IsPreLoadUnit(int unitId)
        {
            var unitConfig = UnitConfigCategory.Instance.Get(unitId);
            return base.IsPreLoadUnit(unitId);
        }
    }
}
