/*
 * Schedules and spawns the enemies of a practice PvE battle from the wave tables in LevelDict and
 * the row rules in GetRow. FillData reads the level and config id, and OnEnterBattle sets up camp
 * buffs and per-unit values. OnLoad starts the async LoadLevel coroutine. That coroutine first
 * runs the synchronous LoadLevel override to total enemy HP and draw random spawn offsets into
 * randomTime. It then waits on m_Tcs until OnStartBattle completes it, builds a timed spawn list,
 * and plays it once, or repeatedly for loop-type battles.
 */
using System;
using System.Collections.Generic;
using ETModel;
using NPBehave;
using Action = System.Action;
using System.Threading.Tasks;

namespace ETHotfix
{
    [BattleField(typeof(ExercisePveBattleField), BattleType.ExercisePve)]
    public class ExercisePveBattleField : NormalBattleField
    {
        /// <summary>
        /// Extra data per enemy unit id, from the Other field of the level entries; when an id
        /// appears in several entries, the first one found wins.
        /// </summary>
        public Dictionary<int, DData> EnemysDatas;

        /// <summary>
        /// Start signal for LoadLevel. It is created at the top of the coroutine and completed by
        /// OnStartBattle, so OnStartBattle relies on loading having already begun.
        /// </summary>
        private TaskCompletionSource<bool> m_Tcs;

        public override BattleType BattleType => BattleType.ExercisePve;
        public override TeamType TeamType => TeamType.ExercisePve;

        /// <summary>
        /// Id read from "cid" in FillData; it is logged and used to look up the practice-specific
        /// special values of each player unit.
        /// </summary>
        public int ConfigId;

        /// <summary>
        /// 敌方强制先手
        /// </summary>
        public bool GoTeam;

        protected override void OnAwake()
        {
            base.OnAwake();
        }

        protected override void OnEnterBattle()
        {
            base.OnEnterBattle();

            FillLogDb.SetInt("level", BattleInfo.Level);
            FillLogDb.SetInt("cid", ConfigId);

            BattleTime = 3 * 60;

            EnemysDatas = new Dictionary<int, DData>();
            //判断有没有自定义buff
            foreach (var v in LevelDict.Values)
            {
                // Walks every entry of every wave, team entries included, and keeps only the first
                // Other value seen for each UnitID.
                for (int i = 0; i < v.Count; i++)
                {
                    var item = v[i];
                    if (!EnemysDatas.ContainsKey(item.UnitID))
                    {
                        EnemysDatas.Add(item.UnitID, item.Other);
                    }
                }
            }

            // Both camps get the same two buffs, 400 and 438, so the setup is symmetric.
            AddCampBuff(BattleCamp.Player, Fix64.zero, false, 400);
            AddCampBuff(BattleCamp.Player, Fix64.zero, false, 438);
            AddCampBuff(BattleCamp.Enemy, Fix64.zero, false, 400);
            AddCampBuff(BattleCamp.Enemy, Fix64.zero, false, 438);

            //加己方练习赛专属buff
            var teams = GetCampTeams(BattleCamp.Player);
            if (teams != null)
            {
                for (int i = 0; i < teams.Count; i++)
                {
                    var v = teams[i];
                    if (v == null)
                        continue;

                    var units = v.GetUnitDatas();
                    foreach (var item in units)
                    {
                        // The special data comes from the pair (ConfigId, unit id), so the same
                        // unit can get different values in different practice configs.
                        item.SetSpecialValue(ExerciseUnitConfigCategory.Instance.GetSpecialData(ConfigId, item.UnitId), isBuffZero: true);
                    }
                }
            }
        }

        /// <summary>
        /// Chapter is fixed at 80000. Only the level and config id come from the data, so the level
        /// lookups depend on these two values.
        /// </summary>
        public override void FillData(DData data)
        {
            BattleInfo.Chapter = 80000;
            BattleInfo.Level = data.QueryInt("level");
            ConfigId = data.QueryInt("cid");
        }

        protected override void OnLoad()
        {
            // Fire-and-forget: OnLoad returns at once, and the coroutine then waits for
            // OnStartBattle before it spawns anything.
            LoadLevel().Coroutine();
        }

        public override void OnStartBattle()
        {
            // Releases the WaitForStart await inside LoadLevel.
            m_Tcs.SetResult(true);
        }

        async ETVoid LoadLevel()
        {
            try
            {
                // A new source for each load, so the next start signal applies only to this run.
                m_Tcs = new TaskCompletionSource<bool>();

                //相同怪物出场间隔，毫秒
                int commonInterval = FixHelper.MicroSec(LevelConfig.Interval);
                //战斗结束时间
                Fix64 battleEndTime = Fix64.zero;
                //存储随机值
                Dictionary<LevelDetailConfig, IntArray> randomTime;
                randomTime = new Dictionary<LevelDetailConfig, IntArray>();
                // The override fills randomTime with the per-spawn offsets that the spawn schedule
                // below adds to each delay, and returns the total HP used as the enemy maximum.
                SetEnemyMaxHp(LoadLevel(ExtMonsterLv, LevelDict, randomTime, out battleEndTime));

                //加上最后一波怪物到战斗结束的等待时间, 秒
                battleEndTime += (LevelConfig.Wave - 1) * commonInterval / GlobalConstant.Thousand;

                // Disposes the offset arrays once and then nulls the dictionary. A second call,
                // from the token or directly, does nothing, and the schedule code checks for null
                // because of this.
                Action clearRandomTime = () =>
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

                //添加取消加载关卡回调，取消加载后，释放关卡存放随机时间的字典
                LoadToken.Token.Register(clearRandomTime);

                if (await BattleInfo.PreloadBattle(false)) //preload pk对手
                {
                    // Nothing below runs until OnStartBattle completes m_Tcs.
                    if (await WaitForStart())
                    {
                        //记录 最后一波怪物出场时间（毫秒）
                        long lastWaveTime;
                        //所有怪物的生成时间
                        List<BattleLoadInfo> levelSort = new List<BattleLoadInfo>();
                        // Default gap between loop passes, in milliseconds, used unless a team
                        // entry supplies its own Delay[0].
                        lastWaveTime = 5000;
                        EnemyLv = 0;

                        // waveIndex holds the latest spawn time of the previous present wave, and
                        // lastCount is 0 for the first present wave and commonInterval after that.
                        // This way each wave starts one interval after the previous wave's last
                        // spawn, and wave numbers missing from LevelDict are skipped.
                        for (int i = 1, waveIndex = 0, lastCount = 0; i <= LevelConfig.Wave; i++)
                        {
                            if (LevelDict.ContainsKey(i))
                            {
                                var waveConfig = LevelDict[i];
                                int lastTime = 0;
                                for (int isTeamIdx = 0; isTeamIdx < waveConfig.Count; isTeamIdx++)
                                {
                                    LevelDetailConfig item = waveConfig[isTeamIdx];
                                    if (item.IsTeam)
                                    {
                                        if (item.Delay.Length > 0)
                                        {
                                            // A team entry spawns nothing here; it only sets the
                                            // gap used between loop passes.
                                            lastWaveTime = FixHelper.MicroSec(item.Delay[0]);
                                        }
                                    }
                                    else
                                    {
                                        // EnemyLv takes the level of the first Orchin-type monster
                                        // in wave order and then stays fixed.
                                        if (EnemyLv == 0)
                                        {
                                            var config = UnitConfigCategory.Instance.Get(item.UnitID);
                                            if (null != config && config.MonsterType == MonsterType.Orchin)
                                            {
                                                EnemyLv = item.Level;
                                            }
                                        }
                                        for (int j = 0; j < item.Num; j++)
                                        {
                                            //出场间隔,1跳站，2跳上，3跳下
                                            int delayTime = item.Delay.Length == 0 ? 0 : FixHelper.MicroSec(item.Delay[j % item.Delay.Length]);
                                            if (randomTime != null)
                                            {
                                                // Adds the random offset for the j-th spawn if one
                                                // was drawn; there are none when the entry has
                                                // several delays or a nonzero BirthType.
                                                delayTime += randomTime.ContainsKey(item) && randomTime[item].Count > j ? randomTime[item][j] : 0;
                                            }
                                            // Absolute time in milliseconds. Example: wave 1 ends
                                            // at 1000, the interval is 2000, and this delay is
                                            // 300, giving 1000 + 2000 + 300 = 3300.
                                            BattleLoadInfo battleLoadInfo = new BattleLoadInfo() { Wave = i, DetailIndex = isTeamIdx, Index = j, Time = waveIndex + lastCount + delayTime };
                                            //添加怪物生成时间
                                            levelSort.Add(battleLoadInfo);
                                            if (lastTime < battleLoadInfo.Time)
                                            {
                                                lastTime = battleLoadInfo.Time;
                                            }
                                        }
                                    }
                                }
                                // The next wave is measured from the latest spawn in this wave,
                                // not from its first.
                                waveIndex = lastTime;
                                lastCount = commonInterval;
                            }
                        }

                        SortHelper.SortQ(levelSort, BattleLoadSort);

                        BattleInfo.AddLog($"Lv.{BattleInfo.Level} 敌人数量：{levelSort.Count}，波数{LevelConfig.Wave}, 刷怪总时长: {battleEndTime} 循环时长：{lastWaveTime * 1f / 1000f}", 0, !GlobalConstant.PrintBattleLog);
                        while (true)
                        {
                            // Reseeded with LevelConfig.Id on every pass, and GetRow draws from it
                            // before any wait, so random rows are taken in list order.
                            RandomX randomHelper = new RandomX(LevelConfig.Id);
                            long lastInterval = 0L;
                            for (int i = 0; i < levelSort.Count; i++)
                            {
                                if (IsOver)
                                {
                                    break;
                                }
                                BattleLoadInfo battleLoadInfo = levelSort[i];
                                LevelDetailConfig config = LevelDict[battleLoadInfo.Wave][battleLoadInfo.DetailIndex];
                                int row = GetRow(randomHelper, battleLoadInfo.Index, config);
                                // Times are absolute within a pass. Only the gap since the last
                                // spawn is waited, and an entry due at or before lastInterval
                                // spawns at once.
                                long tmpWaitTime = battleLoadInfo.Time - lastInterval;
                                if (tmpWaitTime > 0)
                                {
                                    if (await FrameTimer.WaitAsync(tmpWaitTime, LoadToken.Token))
                                    {
                                        if (IsOver)
                                        {
                                            break;
                                        }
                                        lastInterval += tmpWaitTime;
                                    }
                                    else
                                    {
                                        // A failed wait ends the coroutine at once, skipping
                                        // clearRandomTime and RefreshLoadState.
                                        return;
                                    }
                                }
                                // The same ExtMonsterLv offset is used as in the HP pass, so
                                // spawned units match the HP totalled earlier.
                                var lv = config.Level + ExtMonsterLv;
                                BattleUnitData unitData = BattleUnit.CreateEnemyUnitData(config.UnitID, lv);
                                if (unitData != null)
                                {
                                    //怪物特权id设置
                                    unitData.SetSpecialValue(config.Other, isBuffZero: true);
                                    BattleUnit.LoadEnemy(row, unitData, LevelBirthDirect.None, Fix64.zero);
                                    MsgManager.Publish("MonsterAppear", config.UnitID, lv);
                                    config = null;
                                }
                            }
                            //上面为刷怪逻辑，1次只模拟1次，下面为循环操作

                            //判断是否是循环关卡
                            // A pass that waited for nothing (no loop gap and every spawn at time
                            // 0) is not repeated, since it would spin without ever yielding.
                            if (IsOver || !IsLoopType(BattleKind) || (lastWaveTime <= 0 && lastInterval <= 0))
                            {
                                break;
                            }
                            else
                            {
                                if (lastWaveTime > 0)
                                {
                                    // The pause between passes. lastInterval is reset to 0 at the
                                    // next pass, so the spawn times replay from the start.
                                    if (!await FrameTimer.WaitAsync(lastWaveTime, LoadToken.Token))
                                    {
                                        return;
                                    }
                                }
                                randomHelper = null;
                            }
                        }

                        //移除关卡存放的随机时间
                        clearRandomTime();

                        // Runs only when the spawn loop ends without a failed wait.
                        RefreshLoadState();
                    }
                }
            }
            catch (NPBehave.Exception e)
            {
                // Only NPBehave.Exception is caught and logged; other exceptions are not handled
                // here.
                Log.Error(e);
            }
        }

        /// <summary>
        /// Synchronous pass over every wave. It sums enemy HP, draws random offsets into
        /// randomTime, and returns totalTime as the sum of each wave's latest spawn time in
        /// seconds. Enemies are never loaded here.
        /// </summary>
        protected override long LoadLevel(int extMonsterLv, Dictionary<int, List<LevelDetailConfig>> levelDict, Dictionary<LevelDetailConfig, IntArray> randomTime, out Fix64 totalTime)
        {
            totalTime = Fix64.zero;
            long allHp = 0;
            int maxLineUp = 81;
            // Seeded from the chapter and level key, so the same level draws the same offsets.
            RandomX randomHelper = new RandomX(SingleComponent<LevelHelper>.Instance.GetLevelKey(BattleInfo.Chapter, BattleInfo.Level));
            Dictionary<string, bool> models = new Dictionary<string, bool>();
            foreach (var wave in levelDict.Values)
            {
                Fix64 finishTime = Fix64.zero;
                for (int isTeamIdx = 0; isTeamIdx < wave.Count; isTeamIdx++)
                {
                    LevelDetailConfig item = wave[isTeamIdx];
                    for (int i = 0; i < item.Num; i++)
                    {
                        long Hp = 0;
                        //如果配置的id为team，则创建team数据
                        if (item.IsTeam)
                        {
                            // The team castle's HP is added to the HP summed so far.
                            allHp += CreateTeamByConfig(TeamConfigCategory.Instance.Get(item.UnitID), item.Level);
                        }
                        else
                        {
                            Fix64 monsterTime = Fix64.zero;
                            //随机时间,1-8后面补0
                            if (item.Delay.Length <= 1 && item.BirthType == 0)
                            {
                                if (!randomTime.ContainsKey(item))
                                {
                                    // Sized for Num, and values are appended in spawn order, so
                                    // index j holds the offset of the j-th spawn.
                                    randomTime[item] = IntArray.Create(item.Num);
                                }
                                // The first spawn has no offset. Each later one is 100 times a
                                // draw from Next(1, 81), in milliseconds; for example, a draw of
                                // 12 gives 1200 ms, or 1.2.
                                randomTime[item].Add(i == 0 ? 0 : randomHelper.Next(1, maxLineUp) * 100);
                                monsterTime = Fix64.New(randomTime[item][i]) / GlobalConstant.Thousand;
                            }
                            //出场间隔,1跳站，2跳上，3跳下
                            if (item.Delay.Length != 0)
                            {
                                // Delays are cycled by spawn index; with delays {1, 2}, spawn 2
                                // uses 1 again.
                                monsterTime += item.Delay[i % item.Delay.Length];
                            }
                            // finishTime keeps only the latest spawn time in the wave, so waves
                            // add their longest time rather than the sum of their spawns.
                            if (finishTime < monsterTime)
                            {
                                finishTime = monsterTime;
                            }

                            DamageCount.SaveShowLv(item.UnitID, item.ShowLv);

                            // HP is only summed for ExercisePve, which needs a temporary unit per
                            // spawn.
                            if (BattleKind == BattleKind.ExercisePve)
                            {
                                //为兼容性将配置等级增加 读配置表时 等级-1
                                var lv = item.Level + extMonsterLv;
                                BattleUnitData unitData = BattleUnit.CreateEnemyUnitData(item.UnitID, lv);
                                if (unitData != null)
                                {
                                    //怪物id设置
                                    unitData.SetSpecialValue(item.Other, isBuffZero: true);
                                    // Taken after SetSpecialValue, so HP includes the per-entry
                                    // special values.
                                    Hp = unitData.Hp;
                                    var model = unitData.Model;
                                    if (!models.ContainsKey(model))
                                    {
                                        models[model] = true;
                                    }
                                    if (unitData.Race == UnitRace.AbyssTotems)
                                    {
                                        // Any totem unit id overwrites the last one, so the last
                                        // one found is kept.
                                        BattleInfo.Other.SetInt("Totem", unitData.UnitId);
                                    }
                                    // The temporary unit exists only for reading; it is disposed
                                    // before the next spawn.
                                    unitData.Dispose();
                                }
                                allHp += Hp;
                            }
        
                        }
                    }
                }
                totalTime += finishTime;
            }
            return allHp;
        }

        /// <summary>
        /// Chooses the spawn row. An explicit BirthPos for this spawn index comes first, then row 0
        /// for a single bottom-site unit, then the middle row for any other single unit (a max of 5
        /// gives row 2), and otherwise a random draw from Next(0, max).
        /// </summary>
        protected override int GetRow(RandomX randomHelper, int index, LevelDetailConfig config)
        {
            int row;
            //根据指定位置生成
            if (config.BirthPos.Length > index)
            {
                row = config.BirthPos[index];
            }
            else if (config.Site == (int)SiteType.Bottom && config.Num == 1)
            {
                row = 0;
            }
            else
            {
                //单怪中间，序列怪顺序
                int max = SingleComponent<MapComponent>.Instance.GetMaxRow(config.Site);
                if (config.Num == 1)
                {
                    row = max / 2;
                }
                else
                {
                    row = randomHelper.Next(0, max);
                }
            }
            return row;
        }

        /// <summary>
        /// Completes when OnStartBattle sets the result. Awaiting before LoadLevel has created
        /// m_Tcs would have no source to wait on.
        /// </summary>
        async ETTask<bool> WaitForStart()
        {
            return await m_Tcs.Task;
        }
    }
}
