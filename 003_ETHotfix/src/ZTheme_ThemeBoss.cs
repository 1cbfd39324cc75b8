/*
 * Runs a shared boss whose rounds follow a ChainTimer built from the theme config. At every battle
 * state the round's target damage is recomputed from the days since the main dist opened and
 * pushed to all dists. A second fill timer lifts the shared damage to configured percentages of
 * that target. AddDamage caps player damage at the target and syncs after each change. Event 10008
 * either resends the data to the dist that reported ready or, from the main dist, retries the
 * module start.
 */
using System;
using ETModel;

namespace ETHotfix
{
    public class ZTheme_ThemeBoss : AZoneThemeModuleHandler<ThemeBossModule>
    {
        public ChainTimer Timer;

        public ChainTimer FillTimer;

        public int Stage => ThemeBossTimerState.GetStage(Timer.State);

        protected override string ModuleName => "ThemeBoss";

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Unregistered in OnDispose with a new delegate for the same method, which matches
            // because delegate equality compares target and method.
            Game.EventSystem.Register<int>(10008, OnGameReady);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            Timer?.Dispose();
            Timer = null;
            FillTimer?.Dispose();
            FillTimer = null;
            Game.EventSystem.UnRegister(10008, new Action<int>(OnGameReady));
        }

        /// <summary>
        /// Builds the round timer as soon as the scheduler is set up, and again when the module
        /// starts.
        /// </summary>
        protected override void OnScheduled(bool runInitEvent)
        {
            StartTimer();
        }

        protected override void OnStartModule()
        {
            StartTimer();
            StartModuleAsync().Coroutine();
        }

        private void OnTimer(ChainTimer timer)
        {
            // Only battle states begin a new round: the fill timer is rebuilt for it and the
            // target is recomputed with reset forced.
            if (ThemeBossTimerState.IsBattleState(timer.State))
            {
                SetupFillTimer();
                UpdateModule();
            }
        }

        protected void StartTimer()
        {
            // Disposing first keeps a single round timer running.
            Timer?.Dispose();
            Timer = ThemeBossTimerConfig.CreateTimer(Config, StartTime);
            Timer.SetHandler(OnTimer).Start();
            SetupFillTimer();
        }

        protected void SetupFillTimer()
        {
            FillTimer?.Dispose();
            FillTimer = null;
            // No fill timer exists while the activity is not opening. Otherwise the fill timer is
            // anchored at the time the current round's rank-start state begins.
            if (IsOpening())
            {
                var stateRankStart = ThemeBossTimerState.GetRankStartState(Timer.State);
                FillTimer = ThemeBossTimerConfig.CreateFillTimer(Timer.GetStateTime(stateRankStart));
                FillTimer.SetHandler(OnFillTimer).Start();
            }
        }

        private async ETVoid StartModuleAsync()
        {
            var data = Module.GetWorking(ID);
            if (data != null)
            {
                if (!data.IsActive)
                {
                    // Without active data the target needs the main dist's open time. A time of 0
                    // or less leaves the module unstarted, and OnGameReady from the main dist
                    // calls this again.
                    var time = await Api.Zone.GetMainDistOpenTimeAsync(false);
                    if (time > 0)
                    {
                        Start(Stage, DateMgr.Game.GetDayStartTime(time), false);
                    }
                }
                else
                {
                    // With active data the stored server time is kept, and the fill level is then
                    // applied locally without a sync.
                    Start(Stage, 0, false);
                    SetFillDamage(data);
                }
            }
        }

        private void UpdateModule()
        {
            if (IsWorking)
            {
                Start(Stage, 0, true);
            }
        }

        public void Start(int stage, long serverTime, bool reset = false)
        {
            var data = Module.GetWorking(ID);
            if (data == null) return;

            if (serverTime <= 0)
            {
                serverTime = data.ServerTime;
            }

            // Without reset, an unchanged server time and stage return early, so repeated starts
            // leave accumulated damage untouched.
            if (!reset && serverTime == data.ServerTime && stage == data.Stage)
            {
                return;
            }

            data.ServerTime = serverTime;
            data.Stage = stage;
            data.Damage = 0;
            var day = ThemeBossTimerConfig.GetServerDay(Timer, stage, serverTime);
            var config = ThemeBossTargetConfigCategory.Instance.GetConfig(ID, day);
            if (config == null)
            {
                Log.Error($"主题活动({Name}/{ID}) 在{nameof(ThemeBossTargetConfig)}中找不到开服天数为{day}的对应伤害配置");
            }

            // A missing target row is logged and replaced by 100 before the value is scaled by
            // MathUtil.Pow(6).
            var min = config == null ? 100 : config.Damage;
            long damage = min;
            damage *= MathUtil.Pow(6);
            data.TargetDamage = damage;
            // Damage was zeroed above, so the current fill step sets the starting damage before
            // the data goes to all dists.
            SetFillDamage(data);
            SyncRemote(data);
            Log.EventYellow($"主题活动({Name}/{ID}) 根据首服开服时间[{GetTimeDesc(serverTime)}-{day}] 初始化第{stage}轮BOSS的伤害为{damage:N}");
        }

        public void SyncRemote(int dist)
        {
            var data = Module.GetWorking(ID);
            if (data != null)
            {
                SyncRemote(data, dist);
            }
        }

        private void SyncRemote(ThemeBossData data, int dist = 0)
        {
            var response = ThemeModuleSystem.ExportData(data);
            // A positive dist sends message 7134 to that dist only; 0 broadcasts it to all dists.
            if (dist > 0)
            {
                Api.Zone.PostDist(dist, 7134, response);
            }
            else
            {
                Api.Zone.PostDists(7134, response);
            }
        }

        public DData AddDamage(int stage, long damage)
        {
            if (IsWorking)
            {
                var data = Module.GetWorking(ID);
                if (data != null && data.IsActive)
                {
                    // Damage reported for another round is rejected, so late hits cannot count
                    // toward a new target.
                    if (data.Stage != stage)
                    {
                        return ResponseUtil.CommonError("Data_Expired");
                    }

                    if (data.Damage < data.TargetDamage)
                    {
                        data.Damage += damage;
                        // Clamped at the target: with target 1000 and 900 dealt, adding 300 stores
                        // 1000. Later hits change nothing and send no sync, but still get the data
                        // back.
                        if (data.Damage > data.TargetDamage)
                        {
                            data.Damage = data.TargetDamage;
                        }
                        SyncRemote(data);
                    }

                    return ThemeModuleSystem.ExportData(data);
                }
            }

            return ResponseUtil.CommonError("Activity_Expired");
        }

        private void OnGameReady(int dist)
        {
            if (IsWorking)
            {
                var data = Module.GetWorking(ID);
                if (data != null)
                {
                    if (data.IsActive)
                    {
                        SyncRemote(data, dist);
                    }
                    else if (App.Config.CrossServer.IsMainDist(dist)) StartModuleAsync().Coroutine();
                }
            }
        }

        private void OnFillTimer(ChainTimer timer)
        {
            var step = ThemeBossTimerState.GetFillStep(timer.State);
            if (step > 0)
            {
                if (IsWorking)
                {
                    DoFillDamage(step);
                }
            }
        }

        private void DoFillDamage(int step)
        {
            var data = Module.GetWorking(ID);
            if (data != null && data.IsActive)
            {
                // Fill steps index ThemeBossFills from 1, and a step past its end is ignored.
                if (step <= CommonConfig.ThemeBossFills.Length)
                {
                    var percent = CommonConfig.ThemeBossFills[step - 1];
                    // Division comes first, so with target 1050 and 30 percent the fill is 10 × 30
                    // = 300. Damage is only raised to the fill, never lowered.
                    var fill = (data.TargetDamage / 100) * percent;
                    var oldDamage = data.Damage;
                    if (oldDamage < fill)
                    {
                        data.Damage = fill;
                        SyncRemote(data);
                    }
                    Log.EventYellow($"主题活动({Name}/{ID}) 第{Stage}轮BOSS第{step}阶段 当前伤害为{oldDamage:N}，检测补充伤害({fill:N}|{percent}%)");
                }
            }
        }

        private void SetFillDamage(ThemeBossData data)
        {
            if (FillTimer == null) return;
            var step = ThemeBossTimerState.GetFillStep(FillTimer.State);
            if (step > 0)
            {
                var percent = CommonConfig.ThemeBossFills[step - 1];
                var fill = (data.TargetDamage / 100) * percent;
                if (data.Damage < fill)
                {
                    data.Damage = fill;
                }
            }
        }
    }
}
