/*
 * Turns a list of troop configs into a timed enemy spawn schedule and plays it out during a
 * battle. OnEnterBattle asks the subclass for m_TroopsConfigs and reads the battle kind and loop
 * gap from team entries. OnLoad then starts the LoadTroops coroutine. That coroutine first uses
 * the list-building overload to total enemy HP and build a sorted list of LoadData. It then waits
 * until each entry's time and spawns the unit into a row chosen by GetRow.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
    /// 仇怨兵团战场
    /// </summary>
    public abstract class TroopsBattleField : BaseBattleField
    {
        /// <summary>
        /// One scheduled spawn: Index points into m_TroopsConfigs, Num is the unit's spawn number
        /// within that config, and Time is its offset from the start of a spawn pass after the wave
        /// offsets are added.
        /// </summary>
        protected struct LoadData
        {
            /// <summary>
            /// 波次
            /// </summary>
            public int Wave;
            /// <summary>
            /// 编号
            /// </summary>
            public int Index;
            /// <summary>
            /// 数量
            /// </summary>
            public int Num;
            /// <summary>
            /// 上场时间
            /// </summary>
            public int Time;
        }
        /// <summary> 加载循环类型时 下一次出兵间隔 </summary>
        protected long m_LoopTime;
        /// <summary>
        /// 兵团配置
        /// </summary>
        protected List<TroopsConfig> m_TroopsConfigs;

        /// <summary>
        /// 初始化兵团配置
        /// </summary>
        protected virtual void InitTroopsConfigs() {

        }
        protected override void OnEnterBattle()
        {
            // Subclasses must fill m_TroopsConfigs here, because the loop below and both
            // LoadTroops methods read it.
            InitTroopsConfigs();
            FillLogDb.SetInt("cpt", BattleInfo.Chapter);
            FillLogDb.SetInt("lv", BattleInfo.Level);
            // Default loop gap, used unless a team config gives a Delay; the value set here is
            // kept when no team entry exists.
            m_LoopTime = 5000;
            BattleTime = 180;
            foreach (var config in m_TroopsConfigs)
            {
                // Only team entries set BattleKind and the loop gap; when several are present, the
                // last one in the list wins.
                if (config.IsTeam)
                {
                    var teamConfig = TeamConfigCategory.Instance.Get(config.UnitID);
                    var casConfig = UnitConfigCategory.Instance.Get(teamConfig.Castle);
                    BattleKind = GetBattleKind(casConfig);
                    if (config.Delay.Length > 0)
                    {
                        m_LoopTime = FixHelper.MicroSec(config.Delay[0]);
                    }
                }
            }
            base.OnEnterBattle();
        }

        /// <summary>
        /// The coroutine is started without being awaited, so OnLoad returns before any troop is
        /// spawned.
        /// </summary>
        protected override void OnLoad() {
            LoadTroops().Coroutine();
        }
        /// <summary>
        /// Reads back the "cpt" and "lv" keys that OnEnterBattle writes into FillLogDb, both
        /// defaulting to 0.
        /// </summary>
        public override void FillData(DData data) {
            BattleInfo.Chapter = data.QueryInt("cpt", 0);
            BattleInfo.Level = data.QueryInt("lv", 0);
        }

        /// <summary>
        /// 一波和一波之间的 间隙(秒)
        /// </summary>
        /// <returns></returns>
        protected virtual int GetWaveInterval() {
            // Gap added between consecutive waves by the list-building overload, in the same unit
            // as the spawn times, since both pass through FixHelper.MicroSec.
            return FixHelper.MicroSec(1.3f);
        }

        /// <summary>
        /// 加载兵团
        /// </summary>
        /// <returns></returns>
        protected async ETVoid LoadTroops() {
            try {
                List<LoadData> loads = new List<LoadData>();
                // The schedule and the enemy max HP are built before preloading, so the HP total
                // covers every config even if preloading fails.
                SetEnemyMaxHp(LoadTroops(m_TroopsConfigs, loads));
                if (!await BattleInfo.PreloadBattle(true)) {
                    return;
                }
                while (true) {
                    RandomX random = GetLevelRandom();
                    // passTime is the time already waited in this pass, so each wait covers only
                    // the gap to the next entry's Time; entries with equal or earlier times spawn
                    // at once.
                    long passTime = 0;
                    for (int i = 0, length = loads.Count; i < length; i++) {
                        if (IsOver) {
                            break;
                        }
                        LoadData load = loads[i];
                        TroopsConfig tempConfig = m_TroopsConfigs[load.Index];
                        // The row is chosen before the wait, so random numbers are drawn in list
                        // order whatever the waits do.
                        int row = GetRow(random, load.Num, tempConfig);
                        long delay = load.Time - passTime;
                        if (delay > 0) {
                            // A false result from the wait ends the coroutine without
                            // RefreshLoadState.
                            if (!await FrameTimer.WaitAsync(delay, LoadToken.Token)) {
                                return;
                            }
                            if (IsOver) {
                                break;
                            }
                            passTime += delay;
                        }
                        int level = tempConfig.Level;
                        BattleUnitData unitData = BattleUnit.CreateEnemyUnitData(tempConfig.UnitID, level);
                        // Entries whose unit data cannot be created are skipped, but their time
                        // still counts toward passTime.
                        if (unitData != null) {
                            unitData.SetSpecialValue(tempConfig.Other);
                            BattleUnit.LoadEnemy(row, unitData);
                            // 怪物出现
                            MsgManager.Publish("MonsterAppear", tempConfig.UnitID, level);
                        }
                    }
                    // Only loop-type battles run the full spawn list again after m_LoopTime; every
                    // other kind runs the list once. A loop pass that waited for nothing (no loop
                    // gap and every spawn at time 0) also runs once, since repeating it would spin
                    // without ever yielding.
                    if (IsLoopType(BattleKind) && !IsOver && (m_LoopTime > 0 || passTime > 0)) {
                        if (m_LoopTime > 0) {
                            if (!await FrameTimer.WaitAsync(m_LoopTime, LoadToken.Token)) {
                                return;
                            }
                        }
                    }
                    else
                        break;
                }

                // Reached after the list stops for a non-loop kind, once the battle is over, or
                // after a single loop pass with no wait in it; otherwise loop kinds leave this
                // method only through a cancelled wait or an exception.
                RefreshLoadState();
            }
            catch (Exception _e) {
                Log.Error(_e);
            }
        }

        /// <summary>
        /// 加载兵团配置，返回兵团总血量
        /// </summary>
        /// <param name="configs"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        protected long LoadTroops(List<TroopsConfig> configs, List<LoadData> result) {
            long totalHp = 0;
            RandomX random = GetLevelRandom();
            for (int i = 0; i < configs.Count; i++) {
                TroopsConfig config = configs[i];
                if (config.IsTeam) {
                    // The team castle's HP is added to the HP counted from earlier configs.
                    totalHp += CreateTeamByConfig(TeamConfigCategory.Instance.Get(config.UnitID), config.Level);
                } else {
                    int length = config.Delay.Length;
                    for (int k = 0; k < config.Num; k++) {
                        // Spawn k uses Delay[k % length], so delays repeat: with Delay [1,3] and
                        // Num 3, the spawns use 1, 3, 1.
                        int time = length == 0 ? 0 : FixHelper.MicroSec(config.Delay[k % length]);
                        // When there is at most one delay and BirthType is 0, every spawn after
                        // the first gets random.Select(1, 80) × 100 added, so these units do not
                        // all appear at the same moment.
                        if (k > 0 & length <= 1 && config.BirthType == 0) {
                            time += random.Select(1, 80) * 100;
                        }
                        LoadData data = new LoadData() {Wave = config.Wave, Time = time, Num = k, Index = i };
                        result.Add(data);
                        // Per-config work runs once, on the first spawn: it saves the show level
                        // and, in Normal battles, adds HP.
                        if (k == 0) {
                            DamageCount.SaveShowLv(config.UnitID, config.ShowLv);
                            if (BattleKind == BattleKind.Normal) {
                                int level = config.Level;
                                BattleUnitData unitData = BattleUnit.CreateEnemyUnitData(config.UnitID, level);
                                if (unitData != null) {
                                    unitData.SetSpecialValue(config.Other);
                                    // 深渊图腾
                                    if (unitData.Race == UnitRace.AbyssTotems) {
                                        BattleInfo.Other.SetInt("Totem", unitData.UnitId);
                                    }
                                    // A temporary unit is built only to read its HP; HP × Num is
                                    // the config's share, and the unit is disposed right after.
                                    totalHp += unitData.Hp * config.Num;
                                    unitData.Dispose();
                                }
                            }
                        }
                    }
                }
            }
            // Wave sits above Time in the key, so this sort groups entries by wave and orders them
            // by time within each wave.
            SortHelper.SortQ(result, GetLoadWaveScore, true);
            if (result.Count > 0) {
                // 将兵排序后，看看那些兵不会同时上场的，加个波次间隔
                int wave = result[0].Wave;
                int offTime = 0;
                int maxTime = 0;
                int waveInterval = GetWaveInterval();
                for (int i = 0, length = result.Count; i < length; i++) {
                    LoadData data = result[i];
                    // The wave variable follows the current wave, so the offset grows once per
                    // wave change.
                    if (data.Wave != wave) {
                        wave = data.Wave;
                        offTime += waveInterval;
                        offTime += maxTime;
                        maxTime = 0;
                    }
                    if (maxTime < data.Time)
                        maxTime = data.Time;
                    if (offTime > 0) {
                        // data is a struct copy, so it is written back into result.
                        data.Time += offTime;
                        result[i] = data;
                    }
                }
                // Second sort orders by final time, then config index, then spawn number; the
                // coroutine depends on this time order for its waits.
                SortHelper.SortQ(result, GetLoadDataScore, true);
            }
            return totalHp;
        }

        /// <summary>
        /// Sort key with Time in bits 0–31 and Wave in bits 32–41.
        /// </summary>
        protected ulong GetLoadWaveScore(LoadData data)
        {
            ulong su = 0;
            SortHelper.SetSortValueBits(ref su, 0, 32, data.Time, false);                // 时间  32位
            SortHelper.SetSortValueBits(ref su, 32, 10, data.Wave, false);                // 波次  10位
            return su;
        }

        /// <summary>
        /// Sort key with Num in bits 0–9, Index in bits 10–19 and Time in bits 20–59; Num and Index
        /// each get 10 bits.
        /// </summary>
        protected ulong GetLoadDataScore(LoadData data)
        {
            ulong su = 0;
            SortHelper.SetSortValueBits(ref su, 0, 10, data.Num, false);                // 编号  10位
            SortHelper.SetSortValueBits(ref su, 10, 10, data.Index, false);                // 配置  10位
            SortHelper.SetSortValueBits(ref su, 20, 40, data.Time, false);                // 时间  40位
            return su;
        }

        /// <summary>
        /// 获取关卡随机数
        /// </summary>
        /// <returns></returns>
        protected virtual RandomX GetLevelRandom() {
            // Both LoadTroops methods and GetRow use the generator that subclasses return here.
            return null;
        }

        /// <summary>
        /// 获取位置
        /// </summary>
        /// <param name="random"></param>
        /// <param name="index"></param>
        /// <param name="config"></param>
        /// <returns></returns>
        protected int GetRow(RandomX random, int index, TroopsConfig config) {
            int row;
            // The position rules are tried in order: first an explicit BirthPos for this spawn
            // number, then row 0 for a single unit on site 2, then a row from the map's row count
            // for the site.
            if (config.BirthPos != null && config.BirthPos.Length > index) {
                row = config.BirthPos[index];
            }
            else if (config.Site == 2 && config.Num == 1) {
                row = 0;
            }
            else {
                int maxRow = SingleComponent<MapComponent>.Instance.GetMaxRow(config.Site);
                if (config.Num == 1) {
                    // A single unit goes to the middle row, for example maxRow 5 gives row 2.
                    row = maxRow / 2;
                }
                else {
                    row = random.Next(0, maxRow);
                }
            }
            return row;
        }
    }
}
