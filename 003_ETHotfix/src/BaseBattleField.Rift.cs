/*
 * Runs an abyss battle whose enemies all use the abyss floor (BattleLevel) as their level.
 * FillData or OnConfig supply the floor, OnEnterBattle logs it with the stage level and fixes the
 * time limit, and OnLoad starts the spawning coroutine. The coroutine first calls the LoadLevel
 * override, which sums enemy HP for SetEnemyMaxHp, places preloaded units and draws random spawn
 * offsets into a dictionary the two methods share. It then lays every spawn of every wave on one
 * timeline and plays it back frame by frame while driving Progress and CurWave. Looping battle
 * kinds replay that timeline after a pause.
 */
namespace ETHotfix
{
    using System.Collections.Generic;
    using ETModel;
    using DamageDict = SerializableDictionary<int, SerializableStructure<DamageRecord>>;

    /// <summary>
    /// 深渊战斗
    /// </summary>
    public class RiftBattleField : NormalBattleField
    {
        #region 属性

        /// <summary>
        /// 战斗类型
        /// </summary>
        public override BattleType BattleType => BattleType.Rift;

        public override TeamType TeamType => TeamType.Invasion;

        public override bool PreJumpBeforeFight => true;

        /// <summary>
        /// 深渊层数
        /// </summary>
        public int BattleLevel;

        #endregion

        #region 生命周期

        /// <summary>
        /// 唤醒
        /// </summary>
        protected override void OnAwake()
        {
            base.OnAwake();
        }

        /// <summary>
        /// 进入战斗
        /// </summary>
        protected override void OnEnterBattle()
        {
            // These keys are the ones FillData reads back ("riftlv" and "lv").
            FillLogDb.SetInt("riftlv", BattleLevel);
            FillLogDb.SetInt("lv", BattleInfo.Level);
            base.OnEnterBattle();
            // Assigned after the base call, so this 180 replaces any limit the base entry logic
            // may set.
            this.BattleTime = 180;
        }

        #endregion

        #region 特有的一些方法

        /// <summary>
        /// 填充数据
        /// </summary>
        /// <param name="data"></param>
        public override void FillData(DData data)
        {
            base.FillData(data);
            // The chapter is fixed here whatever the data holds; the LoadLevel override seeds its
            // random offsets from this chapter plus Level, so a given level always draws the same
            // offsets.
            BattleInfo.Chapter = 270000;
            BattleInfo.Level = data.QueryInt("lv", 0);
            BattleLevel = data.QueryInt("riftlv", 0);
        }

        /// <summary>
        /// 设置由外界发送过来的数据
        /// </summary>
        /// <param name="args"></param>
        protected override void OnConfig(object args)
        {
            if (args != null)
            {
                // The argument is unboxed as an int, so any other boxed type throws; null leaves
                // the current floor unchanged.
                BattleLevel = (int)args;
            }
        }

        #endregion

        #region 加载地图

        protected override void OnLoad()
        {
            LoadLevel().Coroutine();
        }

        /// <summary>
        /// 刷怪
        /// </summary>
        /// <returns></returns>
        private async ETVoid LoadLevel()
        {
            try
            {
                // The pause inserted between consecutive waves, in the units FixHelper.MicroSec
                // returns; every spawn time below uses those units.
                int delayTime = FixHelper.MicroSec(LevelConfig.Interval);
                Fix64 totalTime = Fix64.zero;
                var randomTime = new Dictionary<LevelDetailConfig, IntArray>();
                // The LoadLevel override fills randomTime with one extra offset per spawn and
                // returns the summed HP that becomes the enemy max HP; totalTime comes back as the
                // sum of each wave's longest delay.
                SetEnemyMaxHp(LoadLevel(ExtMonsterLv, LevelDict, randomTime, out totalTime));  // 初始化血量

                // Adds the gaps between waves for the log line: with 5 waves and delayTime 3000, 4
                // * 3000 / 1000 = 12 is added.
                totalTime += (LevelConfig.Wave - 1) * delayTime / 1000;
                // Disposes the pooled offset arrays at most once: the field is nulled, so a second
                // call, from cancellation or the normal end below, does nothing.
                System.Action releaseRandomTime = () =>
                {
                    if (randomTime == null)
                        return;

                    foreach (var item in randomTime.Values)
                    {
                        item.Dispose();
                    }

                    randomTime = null;
                };
                // Cancelling the load token frees the offsets even when the coroutine exits early
                // through a return.
                LoadToken.Token.Register(releaseRandomTime);

                // A true "NoMove" flag in BattleInfo.Other makes the preload call receive false; a
                // false result from the preload aborts before any spawn.
                var preload = BattleInfo.Other.QueryBoolean("NoMove", false);
                if (!await BattleInfo.PreloadBattle(!preload))
                    return;
                // 额外的奖励
                long lifeTime = 5000;

                EnemyLv = BattleLevel;
                var list = new List<BattleLoadInfo>();
                var wavedelay = new Dictionary<int, long>();
                // dTime holds the time of the latest spawn so far and waveTime is 0 for the first
                // wave present, then delayTime. Wave numbers absent from LevelDict are skipped
                // without moving either.
                for (int i = 1, dTime = 0, waveTime = 0; i <= LevelConfig.Wave; i++)
                {
                    if (LevelDict.ContainsKey(i))
                    {
                        var config = LevelDict[i];
                        int ttime = 0;
                        wavedelay[i] = 0;

                        for (int j = 0; j < config.Count; j++)
                        {
                            var item = config[j];
                            int delay;
                            if (item.IsTeam)
                            {
                                if (item.Delay.Length != 0)
                                {
                                    // A team entry spawns nothing on the timeline; its first delay
                                    // only replaces the 5000 default pause used between looping
                                    // passes.
                                    lifeTime = FixHelper.MicroSec(item.Delay[0]);
                                }
                            }
                            else
                            {
                                for (int k = 0; k < item.Num; k++)
                                {
                                    // Delays cycle when Num exceeds their count: with delays {1,
                                    // 2} and Num 3, copies get delays 1, 2, 1.
                                    delay = item.Delay.Length == 0 ? 0 : FixHelper.MicroSec(item.Delay[k % item.Delay.Length]);
                                    // randomTime is null if the token was cancelled during the
                                    // preload await; only offsets actually drawn for copy k are
                                    // added.
                                    if (randomTime != null)
                                    {
                                        delay += randomTime.ContainsKey(item) && randomTime[item].Count > k ? randomTime[item][k] : 0;
                                    }

                                    // Example: wave 1 spawns at 0, 1000 and 2000; wave 2 then
                                    // starts from dTime 2000 plus waveTime (delayTime, say 3000),
                                    // so its copies with delays 0 and 500 get times 5000 and 5500.
                                    var one = new BattleLoadInfo()
                                    {
                                        Wave = i,
                                        DetailIndex = j,
                                        Index = k,
                                        Time = dTime + waveTime + delay,
                                    };

                                    list.Add(one);

                                    if (ttime < one.Time)
                                    {
                                        ttime = one.Time;
                                    }
                                }
                            }
                        }

                        // The span from the previous wave's last spawn to this wave's last spawn,
                        // which includes the inter-wave gap. In the example above, wave 2 gets
                        // 5500 - 2000 = 3500; Progress divides by this.
                        wavedelay[i] = ttime - dTime;

                        dTime = ttime;
                        waveTime = delayTime;
                    }
                }

                // Playback below waits one.Time - hasTime before each spawn, so any entry not
                // later than the previous one spawns without waiting.
                list.SortQ(BattleLoadSort);
                BattleInfo.AddLog($"Lv.{BattleInfo.Level} 敌人数量：{list.Count}，波数{LevelConfig.Wave}, 刷怪总时长: {totalTime} 循环时长：{lifeTime * 1f / 1000f}", LogLevel.Info, !GlobalConstant.PrintBattleLog);

                while (true)
                {
                    // 用于位置 用关卡id保证结果一致
                    var random = new RandomX(LevelConfig.Id);

                    // hasTime is the playback clock for the whole pass, and curTime is the time
                    // spent since the current wave began.
                    long hasTime = 0;
                    long curTime = 0;
                    Fix64 hasProcess = Fix64.zero;
                    CurWave = 1;
                    for (int i = 0; i < list.Count; ++i)
                    {
                        if (IsOver)
                        {
                            break;
                        }

                        var one = list[i];
                        var config = LevelDict[one.Wave][one.DetailIndex];
                        // Preloaded units were already placed by the LoadLevel override, so they
                        // are not spawned again.
                        if (IsPreLoadUnit(config.UnitID))
                            continue;

                        // Row choice uses the random seeded with the level id, so each pass places
                        // the same units on the same rows.
                        var row = GetRow(random, one.Index, config);

                        var frameTime = one.Time - hasTime;
                        var tempTime = 0L;
                        // Waits one frame per step of at most FixHelper.MicroSec(0.2f), trimming
                        // the last step so the clock lands exactly on the spawn time: with a step
                        // of 200 and frameTime 500, the steps are 200, 200 and 100.
                        while (frameTime > tempTime)
                        {
                            // A false result means the load token was cancelled; the coroutine
                            // leaves at once, and the token callback frees the offsets.
                            if (!await this.FrameTimer.WaitAsync(0, LoadToken.Token))
                            {
                                return;
                            }

                            if (IsOver)
                            {
                                break;
                            }

                            long delta = FixHelper.MicroSec(0.2f);
                            if (tempTime + delta > frameTime)
                            {
                                delta = frameTime - tempTime;
                            }
                            tempTime += delta;
                            hasTime += delta;
                            curTime += delta;

                            // Each wave fills an equal slice of the bar, and the slice count is
                            // Wave - 1 (at least one); a zero-length wave leaves the bar as it is.
                            var waveLength = wavedelay[this.CurWave];
                            if (waveLength > 0)
                            {
                                // Example: with 5 waves, hasProcess 0.25, waveLength 3500 and
                                // curTime 1750, Progress = 0.25 + 1750 / 3500 / 4 = 0.375.
                                Progress = hasProcess + (curTime * 1f / waveLength / System.Math.Max(1, LevelConfig.Wave - 1)); //刷怪节点改变进度条显示
                                if (Progress > Fix64.one)
                                    Progress = Fix64.one;
                            }
                        }
                        int damageIndex = 0;
                        int enemyLv = BattleLevel;
                        // The bar jumps to a new wave's base only when that wave's first unit
                        // spawns. Entering wave 3 of 5 gives (3 - 1) / (5 - 1) = 0.5, and curTime
                        // restarts from 0.
                        if (CurWave != config.Wave)
                        {
                            hasProcess = (config.Wave - 1) * Fix64.one / (LevelConfig.Wave - 1);
                            Progress = Fix64.Min(Fix64.one, hasProcess);
                            curTime = 0;
                        }
                        CurWave = config.Wave;
                        // A null result skips the spawn without publishing MonsterAppear.
                        var data = BattleUnit.CreateEnemyUnitData(config.UnitID, enemyLv, damageIndex);
                        if (data != null)
                        {
                            data.SetSpecialValue(config.Other, true);

                            var unit = BattleUnit.LoadEnemy(row, data);
                            // If several bosses spawn, Boss ends up pointing at the last one.
                            if (unit.IsBoss)
                            {
                                Boss = unit;
                            }

                            MsgManager.Publish(BattleMsg.MonsterAppear, config.UnitID, enemyLv);
                        }
                    }

                    // Moves CurWave one past the final wave once the whole list has been played.
                    CurWave++;
                    if (IsOver)
                    {
                        break;
                    }
                    // Looping kinds replay the whole list after lifeTime; every other kind stops
                    // after a single pass, and so does a looping pass that waited for nothing (no
                    // lifeTime and every spawn at time 0), which would otherwise spin.
                    if (IsLoopType(BattleKind) && (lifeTime > 0 || hasTime > 0))
                    {
                        // With lifeTime 0 but a pass that took time, the next pass starts
                        // immediately.
                        if (lifeTime > 0)
                        {
                            if (!await FrameTimer.WaitAsync(lifeTime, LoadToken.Token))
                            {
                                return;
                            }
                        }
                    }
                    else
                    {
                        break;
                    }

                    // A fresh RandomX is created at the top of each pass, and the bar restarts
                    // from 0.
                    random = null;
                    hasProcess = Fix64.zero;
                }

                // Reached only when playback ends without cancellation, so RefreshLoadState
                // follows a finished pass.
                releaseRandomTime();
                RefreshLoadState();
            }
            catch (NPBehave.Exception e)
            {
                // Only NPBehave.Exception is caught and logged here; other exceptions propagate
                // out of the coroutine.
                Log.Error(e);
            }
        }

        /// <summary>
        /// Returns the enemy power total: team castle HP for team entries plus, in the Normal
        /// battle kind only, the HP of each spawned copy. It also fills randomTime and the per-wave
        /// delay sum in totalTime. A team entry with Num n builds the team n times.
        /// </summary>
        protected override long LoadLevel(int extMonsterLv, Dictionary<int,List<LevelDetailConfig>> levelDict,  Dictionary<LevelDetailConfig, IntArray> randomTime, out Fix64 totalTime)
        {
            totalTime = Fix64.zero;
            long levelPower = 0;

            // Random offsets are drawn as 1 to maxDelay, times 200.
            var maxDelay = 41;
            // Seeding from the chapter and level key makes the offsets repeat for the same level.
            var random = new RandomX(SingleComponent<LevelHelper>.Instance.GetLevelKey(BattleInfo.Chapter, BattleInfo.Level));
            var unitIds = new Dictionary<string, bool>();
            foreach (var levelDetails in levelDict.Values)
            {
                Fix64 totalWaveTime = Fix64.zero;
                for (int i = 0; i < levelDetails.Count; i++)
                {
                    var item = levelDetails[i];
                    for (int j = 0; j < item.Num; j++)
                    {
                        long power = 0;
                        if (item.IsTeam) // 队伍类型
                        {
                            var teamData = TeamConfigCategory.Instance.Get(item.UnitID);
                            // Adds the team castle's HP to the power summed so far.
                            levelPower += CreateTeamByConfig(teamData, item.Level);
                        }
                        else
                        {
                            Fix64 delay = Fix64.zero;
                            // Only entries with at most one configured delay and BirthType None
                            // get random offsets; all others keep their configured timing.
                            if (item.Delay.Length <= 1 && item.BirthType == (int)LevelBirthType.None)
                            {
                                if (!randomTime.ContainsKey(item))
                                {
                                    randomTime[item] = IntArray.Create(item.Num, false);
                                }

                                // The first copy always gets offset 0, so the wave opens on its
                                // configured delay; a later copy drawing 5 gets 1000, which is 1.0
                                // after the division on the next line.
                                randomTime[item].Add(j == 0 ? 0 : random.Next(1, maxDelay) * 200);
                                delay = Fix64.New(randomTime[item][j]) / 1000;
                            }
                            if (item.Delay.Length != 0)
                            {
                                delay += item.Delay[j % item.Delay.Length];
                            }
                            // totalWaveTime keeps the longest delay in the wave, and that maximum
                            // is what is summed into totalTime.
                            if (totalWaveTime < delay)
                            {
                                totalWaveTime = delay;
                            }

                            DamageCount.SaveShowLv(item.UnitID, item.ShowLv);

                            // 普通关卡中只会出现一个Boss
                            if (BattleKind == BattleKind.Normal)
                            {
                                // Uses the same enemy level as the playback spawns, so the HP
                                // summed here matches the units actually created.
                                int enemyLv = BattleLevel; //使用启动关卡+偏移
                                BattleUnitData data = BattleUnit.CreateEnemyUnitData(item.UnitID, enemyLv, 0);
                                if (data != null)
                                {
                                    data.SetSpecialValue(item.Other, true);
                                    power = data.Hp;
                                    var modelName = data.Model;
                                    if (!unitIds.ContainsKey(modelName))
                                    {
                                        unitIds[modelName] = true;
                                    }

                                    // Units flagged for preload are placed now on the middle row,
                                    // published as appeared, and stored under "BossUnit"; playback
                                    // later skips them.
                                    if (IsPreLoadUnit(data.UnitId))
                                    {
                                        int row = SingleComponent<MapComponent>.Instance.GetMaxRow(data.Site) / 2; ;
                                        var unit = BattleUnit.LoadEnemy(row, data);
                                        if (unit.IsBoss)
                                        {
                                            Boss = unit;
                                        }

                                        MsgManager.Publish(BattleMsg.MonsterAppear, data.UnitId, enemyLv);
                                        BattleInfo.Other.Set("BossUnit", unit);
                                    }
                                    else
                                    {
                                        // The data is built only to read its HP and model, so it
                                        // is disposed when no unit is created from it.
                                        data.Dispose();
                                    }
                                }

                                // A null unit data adds 0 to the power total.
                                levelPower += power;
                            }
                        }
                    }
                }
                // Each wave adds its own longest delay; the gaps between waves are added by the
                // caller.
                totalTime += totalWaveTime;
            }

            return levelPower;
        }
        #endregion

    }
}
