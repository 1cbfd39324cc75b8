/*
 * Runs a fixed multi-wave PvE level. OnEnterBattle reads the level's detail rows, groups them by
 * wave into LevelDict, records the enemy castle and the units to preload, and sets the battle
 * time. OnLoad then starts LoadLevel, which builds a spawn schedule across all waves, sorts it,
 * and spawns enemies one at a time while advancing Progress. It repeats the whole schedule as long
 * as the battle kind loops. Castles and side doors are pushed outward by OffsetX, and the field
 * distance grows by twice that amount. LevelDict is created in OnAwake and must be filled by
 * OnEnterBattle before LoadLevel reads it.
 */
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
    /// 多波怪物的战斗服（大奖赛）
    /// </summary>
    public class MultiplePveBattleField: BaseBattleField
    {
        /// <summary>
        /// Fixed at 5. It shifts both castles outward, sets the x of the left and right doors, and
        /// adds twice its value to the field distance.
        /// </summary>
        protected float OffsetX => 5f;

        /// <summary>
        /// Maps a wave number to its detail configs, kept in the order of LevelConfig.Detail.
        /// BattleLoadInfo.DetailIndex indexes into these lists, so they must not change while
        /// LoadLevel runs.
        /// </summary>
        protected Dictionary<int, List<LevelDetailConfig>> LevelDict;

        /// <summary>
        /// Stays 0 until LoadLevel finds the first non-team detail whose unit is an Orchin monster.
        /// It then holds that detail's level.
        /// </summary>
        public int EnemyLv { get; protected set; }

        /// <summary>
        /// Added to every detail level when a unit spawns, and passed to the LoadLevel overload.
        /// This class only resets it to zero.
        /// </summary>
        protected int ExtMonsterLv;

        /// <summary>
        /// Holds the castle unit id of the last team detail read in OnEnterBattle. It is reset to 0
        /// on each entry.
        /// </summary>
        protected int m_EnemyCastleId;

        public override BattleType BattleType => BattleType.MultiplePve;

        public override ETModel.TeamType TeamType => ETModel.TeamType.MultiplePve;

        public override bool IsWaitJump => BeforeBattleResult;

        public override bool CloseTacticsSet => true;

        //大奖赛玩家不会操作
        public override bool AutoPlayerTeam => false;

        //大奖赛入场是直接移动
        public override bool IsMoveEnter => true;

        public override bool IgnoreDistance => true;

        public override bool IsMultiple => true;

        public override bool BeforeBattleResult => true;

        protected override void OnAwake()
        {
            // The base setup runs first. Then the wave dictionary is created, which OnEnterBattle
            // later clears and refills.
            base.OnAwake();
            LevelDict = new Dictionary<int, List<LevelDetailConfig>>();
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();
            // Drops the per-battle level data so a disposed field holds no config.
            LevelConfig = null;
            LevelDict = null;
            ExtMonsterLv = 0;
            EnemyLv = 0;
        }

        public override void OverBattle()
        {
            // Stops loading before the base class ends the battle, so the spawn loop does not keep
            // running.
            StopLoad();
            base.OverBattle();
        }

        public override void FillData(ETModel.DData data)
        {
            //大奖赛是固定关卡
            BattleInfo.Chapter = (int)LevelType;
            // Reads the level number from the "lv" key, defaulting to 0. The chapter comes from
            // LevelType instead.
            BattleInfo.Level = data.QueryInt("lv", 0);
        }

        protected override void OnEnterBattle()
        {
            FillLogDb.SetInt("lv", BattleInfo.Level);
            LevelConfig = ETModel.SingleComponent<LevelHelper>.Instance.GetLevel(BattleInfo.Chapter, BattleInfo.Level);
            // Resets progress, wave, castle id and the wave dictionary, so a second entry does not
            // build on the first one's state.
            Progress = Fix64.zero;
            CurWave = 1;
            m_EnemyCastleId = 0;
            LevelDict.Clear();

            for (int i = 0; i < LevelConfig.Detail.Length; i++)
            {
                LevelDetailConfig detail = ETModel.SingleComponent<LevelHelper>.Instance.GetDetail(BattleInfo.Chapter, LevelConfig.Detail[i]);
                if (detail == null)
                    continue;

                // A team detail gives the enemy castle. BattleKind is taken from the castle's unit
                // config, and the castle is preloaded only for Wall or AbyssTotems. Team details
                // still go into LevelDict below.
                if (detail.IsTeam)
                {
                    //这里一般填的是城堡的阵型配置
                    TeamConfig teamConfig = TeamConfigCategory.Instance.Get(detail.UnitID);
                    UnitConfig castleConfig = UnitConfigCategory.Instance.Get(teamConfig.Castle);
                    m_EnemyCastleId = teamConfig.Castle;
                    BattleKind = GetBattleKind(castleConfig);
                    if (BattleKind == BattleKind.Wall || BattleKind == BattleKind.AbyssTotems)
                    {
                        AddPreloadUnit(teamConfig.Castle);
                    }
                }

                int wave = detail.Wave;
                if (!LevelDict.ContainsKey(wave))
                {
                    LevelDict[wave] = new List<LevelDetailConfig>();
                }
                LevelDict[wave].Add(detail);

                // A detail is preloaded only if its unit config exists and IsPreLoadUnit accepts
                // it. LoadLevel later skips these units when spawning.
                var unit = UnitConfigCategory.Instance.Get(detail.UnitID);
                if (unit != null && IsPreLoadUnit(detail.UnitID))
                    AddPreloadUnit(detail.UnitID);

            }

            //大奖赛设置的是全局固定时间 
            BattleTime = 180;

            base.OnEnterBattle();
        }

        protected override void OnLoad()
        {
            // Fire-and-forget. LoadLevel catches and logs its own exceptions.
            LoadLevel().Coroutine();
        }


        public override int GetCastleDirect(TeamData teamData)
        {
            // Camps 0 and 1 face +1 and every higher camp faces -1. This matches the castle sides
            // in GetCastlePos.
            if (teamData.CampNo > 1)
                return -1;
            return 1;
        }

        protected override UnityEngine.Vector3 GetCastlePos(TeamData teamData)
        {
            UnityEngine.Vector3 position;
            // Camps 0 and 1 take the player castle position moved left by OffsetX. Other camps
            // take the enemy position moved right by OffsetX.
            if (teamData.CampNo <= 1)
            {
                position = ETModel.SingleComponent<MapComponent>.Instance.GetCastlePosition(BattleType);
                position.x -= OffsetX;
            }
            else
            {
                position = ETModel.SingleComponent<MapComponent>.Instance.GetEnemyPosition(BattleType);
                position.x += OffsetX;
            }
            return position;
        }

        public override Fix3 GetDoorPos(LevelBirthDirect direct)
        {
            Fix3 v3 = base.GetDoorPos(direct);
            // Left gets x = -5, Right gets 5, and the two middle directions get 0. Any other
            // direction keeps the base position unchanged.
            switch (direct)
            {
                case LevelBirthDirect.Left:
                    v3.x = -OffsetX;
                    break;
                case LevelBirthDirect.Right:
                    v3.x = OffsetX;
                    break;
                case LevelBirthDirect.MiddleLeft:
                case LevelBirthDirect.MiddleRight:
                    v3.x = 0;
                    break;
            }
            return v3;
        }

        protected override Fix64 GetBattleFieldDist()
        {
            // For example, a configured distance D becomes D + 10.
            return CommonConfig.BattleFieldDist + OffsetX * 2;
        }

        /// <summary>
        /// Among castles at x &lt;= 0, keeps the one with the largest x, which is the one closest
        /// to centre. Returns null if there is none.
        /// </summary>
        protected override SubUnit GetLeftLimitUnit()
        {
            SubUnit limitUnit = null;
            for (int i = 0; i < BattleTeams.Count; i++)
            {
                if (BattleTeamDict.TryGetValue(BattleTeams[i], out TeamData teamData))
                {
                    SubUnit castle = teamData.Castle?.SubUnit;
                    if (castle == null || castle.Position.x > 0)
                        continue;
                    if (limitUnit == null || limitUnit.Position.x < castle.Position.x)
                        limitUnit = castle;
                }
            }
            return limitUnit;
        }

        /// <summary>
        /// Mirrors GetLeftLimitUnit for castles at x &gt;= 0, keeping the smallest x. A castle at
        /// exactly 0 counts for both sides.
        /// </summary>
        protected override SubUnit GetRightLimitUnit()
        {
            SubUnit limitUnit = null;
            for (int i = 0; i < BattleTeams.Count; i++)
            {
                if (BattleTeamDict.TryGetValue(BattleTeams[i], out TeamData teamData))
                {
                    SubUnit castle = teamData.Castle?.SubUnit;
                    if (castle == null || castle.Position.x < 0)
                        continue;
                    if (limitUnit == null || limitUnit.Position.x > castle.Position.x)
                        limitUnit = castle;
                }
            }
            return limitUnit;
        }

        private async ETModel.ETVoid LoadLevel()
        {
            try
            {
                int interval = FixHelper.MicroSec(LevelConfig.Interval); //多久
                Fix64 countTime = Fix64.zero;
                Dictionary<LevelDetailConfig, ETModel.IntArray> randomTime = new Dictionary<LevelDetailConfig, ETModel.IntArray>();
                // The overload's out value gives the total spawn time for the log, and its result
                // goes to SetEnemyMaxHp. randomTime is later read for extra per-unit delays.
                SetEnemyMaxHp(LoadLevel(ExtMonsterLv, LevelDict, randomTime, out countTime));
                // Integer maths. With 3 waves and an interval of 2000 this adds 2 * 2000 / 1000 =
                // 4. countTime is only used in the log line.
                countTime += (LevelConfig.Wave - 1) * interval / 1000;
                // Disposes each IntArray once. Setting randomTime to null makes any second call do
                // nothing, so it is safe to register it on the load token and also call it at the
                // end.
                Action disposeRandomTime = () =>
                {
                    if (randomTime != null)
                    {
                        foreach (var item in randomTime.Values)
                        {
                            item.Dispose();
                        }
                        randomTime = null;
                    }
                };
                LoadToken.Token.Register(disposeRandomTime);

                // Units move in unless the battle's Other data sets "NoMove".
                bool IsMove = IsMoveEnter && !BattleInfo.Other.QueryBoolean("NoMove", false);
                if (!await BattleInfo.PreloadBattle(IsMove))
                {
                    return;
                }

                // Delay between repeated passes. The default is 5000, and a team detail with a
                // Delay overrides it with its first entry.
                long lb_time = 5000;

                //大奖赛找一个具体怪物的等级作为全局怪物等级
                EnemyLv = 0;

                long thisWaveTime = 0;
                List<BattleLoadInfo> loadList = new List<BattleLoadInfo>();
                Dictionary<int, long> waveCount = new Dictionary<int, long>();
                // time is the latest spawn time of the previous wave, and nextTime is the wave
                // interval. nextTime is 0 for the first wave present. Example with interval 2000:
                // wave 1 has delays 0 and 1000 for two units, giving times 0 and 1000. Wave 2 has
                // delay 500, giving 1000 + 2000 + 500 = 3500. So waveCount is 1000 for wave 1 and
                // 2500 for wave 2. Wave numbers with no details are skipped and do not add an
                // interval.
                for (int i = 1, time = 0, nextTime = 0; i <= LevelConfig.Wave; i++)
                {
                    if (LevelDict.TryGetValue(i, out List<LevelDetailConfig> details))
                    {
                        int maxTime = time;
                        waveCount[i] = 0;
                        for (int j = 0; j < details.Count; j++)
                        {
                            LevelDetailConfig detailConfig = details[j];
                            if (detailConfig.IsTeam)
                            {
                                //队伍暂时不计算时间
                                if (detailConfig.Delay.Length > 0)
                                    lb_time = FixHelper.MicroSec(detailConfig.Delay[0]);
                            }
                            else
                            {
                                if (EnemyLv == 0)
                                {
                                    UnitConfig uc = UnitConfigCategory.Instance.Get(detailConfig.UnitID);
                                    if(uc != null && uc.MonsterType == MonsterType.Orchin)
                                    {
                                        EnemyLv = detailConfig.Level;
                                    }
                                }

                                for (int k = 0; k < detailConfig.Num; k++)
                                {
                                    // Delays cycle through the array. Three units with two delays
                                    // use delay 0, delay 1, then delay 0 again.
                                    int subDelay = detailConfig.Delay.Length > 0 ? FixHelper.MicroSec(detailConfig.Delay[k % detailConfig.Delay.Length]) : 0;
                                    if (randomTime != null)
                                        subDelay += randomTime.ContainsKey(detailConfig) && randomTime[detailConfig].Count > k ? randomTime[detailConfig][k] : 0;
                                    var loadInfo = new BattleLoadInfo { Wave = i, DetailIndex = j, Index = k, Time = time + nextTime + subDelay };
                                    loadList.Add(loadInfo);
                                    if (maxTime < loadInfo.Time)
                                        maxTime = loadInfo.Time;
                                }
                            }
                        }
                        waveCount[i] = maxTime - time;
                        time = maxTime;
                        nextTime = interval;
                    }
                }
                // After sorting, the spawn loop waits for each entry's Time minus the time already
                // counted. An entry that is not later than that spawns with no wait.
                ETModel.SortHelper.SortQ(loadList, BattleLoadSort, false);
                BattleInfo.AddLog($"Lv.{BattleInfo.Level} 敌人数量：{loadList.Count}，波数{LevelConfig.Wave}, 刷怪总时长: {countTime} 循环时长：{lb_time * 1f / 1000f}"
                    , 0, !GlobalConstant.PrintBattleLog
                    );
                while (true)
                {
                    //大奖赛的随机队列是固定的
                    ETModel.RandomX RandomQueue = new ETModel.RandomX(LevelConfig.Id);
                    long entireTime = 0L;
                    long waveEntireTime = 0;
                    Fix64 tempCountTime = Fix64.zero;
                    CurWave = 1;
                    for (int index = 0; index < loadList.Count; index++)
                    {
                        if (IsOver)
                            break;

                        BattleLoadInfo loadInfo = loadList[index];
                        LevelDetailConfig detailConfig = LevelDict[loadInfo.Wave][loadInfo.DetailIndex];
                        if (IsPreLoadUnit(detailConfig.UnitID))
                            continue;

                        // True for the first unit of a pass or of a new wave. Such a unit gets an
                        // extra 500 ms wait after its scheduled wait.
                        bool isWaveLose = thisWaveTime == 0 || CurWave != detailConfig.Wave;
                        if (isWaveLose)
                            thisWaveTime = -1;

                        //行数
                        int row = GetRow(RandomQueue, loadInfo.Index, detailConfig);

                        //暂停多久
                        long loadTime = loadInfo.Time - entireTime;
                        //在这段内暂停了多久 还需暂停多久
                        long pauseTime = 0;
                        // Each frame advances the counted time by one fixed step. The last step is
                        // trimmed so pauseTime ends exactly at loadTime. With a step of 200 and a
                        // loadTime of 500, the steps are 200, 200 and 100 over three frames.
                        while (loadTime > pauseTime)
                        {
                            // A false result means the load token was cancelled, so loading ends
                            // here.
                            if (!await FrameTimer.WaitAsync(0, LoadToken.Token))
                                return;

                            if (IsOver)
                                break;

                            long addPauseTime = FixHelper.MicroSec(0.2f); //每次暂停多少秒
                            if (pauseTime + addPauseTime > loadTime) //补齐剩余时间
                                addPauseTime = loadTime - pauseTime;
                            pauseTime += addPauseTime;
                            entireTime += addPauseTime;
                            waveEntireTime += addPauseTime;
                            if (waveCount[CurWave] > 0)
                            {
                                // Progress is the finished waves' share plus this wave's fraction.
                                // Example with 3 waves: in wave 2, tempCountTime is 0.5. With 1250
                                // of 2500 elapsed, Progress is 0.5 + 0.5 / 2 = 0.75. It is capped
                                // at 1.
                                Progress = tempCountTime + waveEntireTime * 1f / waveCount[CurWave] / System.Math.Max(1, LevelConfig.Wave - 1);
                                if (Progress > Fix64.one)
                                    Progress = Fix64.one;
                            }
                        }
                        if (IsOver)
                            break;

                        if (isWaveLose)
                            thisWaveTime = 1;
                        if (isWaveLose)
                        {
                            if (!await FrameTimer.WaitAsync(500, LoadToken.Token))
                                return;
                        }

                        if (IsOver)
                            break;

                        //等级应该加上新手关卡或者是新手引导的
                        int level = detailConfig.Level + ExtMonsterLv;

                        if (CurWave != detailConfig.Wave)
                        {
                            // Sets the base progress for the new wave. Wave 2 of 3 gives 1 / 2 =
                            // 0.5.
                            tempCountTime = (detailConfig.Wave - 1) * Fix64.one / (LevelConfig.Wave - 1);
                            Progress = Fix64.Min(Fix64.one, tempCountTime);
                            waveEntireTime = 0;
                        }
                        CurWave = detailConfig.Wave;
                        // If no unit data comes back, nothing spawns, but CurWave has already
                        // moved to this detail's wave.
                        var udata = BattleUnit.CreateEnemyUnitData(detailConfig.UnitID, level, 0);
                        if (udata != null)
                        {
                            // A negative level direction flips the sprite.
                            int face = ETModel.SingleComponent<LevelHelper>.Instance.GetLevelDirect(detailConfig.BirthDirect);
                            udata.SetSpecialValue(detailConfig.Other);

                            udata.PriorityTeamNo = GetPriorityTeamNo(detailConfig.BirthDirect);
                            SubUnit subUnit = BattleUnit.LoadEnemy(row, udata, detailConfig.BirthDirect);
                            subUnit.SetFlipX(face < 0);
                            // When several bosses spawn, the last one stays in Boss.
                            if (subUnit.IsBoss)
                                Boss = subUnit;
                            //send message
                            MsgManager.Publish("MonsterAppear", detailConfig.UnitID, level);
                        }
                    }

                    // If the pass finished normally, this resets to 0 so the first unit of the
                    // next pass gets the wave pause again.
                    if (thisWaveTime != -1)
                    {
                        thisWaveTime = 0;
                    }

                    CurWave++;
                    // Only loop-type battle kinds replay the schedule. Others stop after one pass.
                    if (IsOver || !IsLoopType(BattleKind))
                        break;

                    if (lb_time > 0)
                    {
                        if (!await FrameTimer.WaitAsync(lb_time, LoadToken.Token))
                            return;
                    }
                    RandomQueue = null;
                    tempCountTime = default;
                }
                // Clean-up that runs after the loop exits normally.
                disposeRandomTime();
                RefreshLoadState();
                randomTime = null;
                countTime = default;
                loadList =null;
                waveCount = null;
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown, because the coroutine is not awaited.
                ETModel.Log.Error(e);
            }
        }

        public override int GetFirstEnemy()
        {
            // Looks at the level's first detail. A team detail yields its castle unit id, a plain
            // detail yields its unit id, and anything else falls back to the base class.
            if (LevelConfig != null && LevelConfig.Detail.Length > 0)
            {
                LevelDetailConfig detail = ETModel.SingleComponent<LevelHelper>.Instance.GetDetail(BattleInfo.Chapter, LevelConfig.Detail[0]);
                if (detail != null)
                {
                    if (detail.IsTeam)
                    {
                        return TeamConfigCategory.Instance.Get(detail.UnitID).Castle;
                    }
                    else
                    {
                        return detail.UnitID;
                    }
                }
            }
            return base.GetFirstEnemy();
        }
    }
}
