/*
 * Rank theme for a timed boss whose stages come from a ChainTimer built from the config and start
 * time. Timer ticks refresh the rank date and run Balance in balance states. Role steps and closes
 * turn the day count into a balanced stage and pay task bonuses plus per-stage share bonuses up to
 * it. Damage goes to the zone service, and SyncRole copies the module's ThemeBossData into each
 * role's ThemeBoss. A ZoneReady event makes an opening theme post a sync request to the zone.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public class Theme_ThemeBoss : Theme_Rank
    {
        /// <summary>
        /// Replaced by each StartTimer and disposed in OnDispose; Stage, IsBattle and IsBalance
        /// read its state, so they need StartTimer to have run.
        /// </summary>
        public ETModel.ChainTimer Timer;

        public ThemeBossGameModule Module { get; private set; }

        public override int Stage => ThemeBossTimerState.GetStage(Timer.State);

        /// <summary>
        /// 限时 Boss 最大等级
        /// </summary>
        public int MaxStage => ThemeBossTimerState.GetStage(Timer.LastState);


        public bool IsBattle => ThemeBossTimerState.IsBattleState(Timer.State);

        public bool IsBalance => ThemeBossTimerState.IsBalanceState(Timer.State);

        protected override void OnInitialized()
        {
            base.OnInitialized();
            Module = SingleComponent<ThemeComponent>.Instance.GetModule<ThemeBossGameModule>("ThemeBoss");
            // Registered here and unregistered in OnDispose, so the handler does not outlive the
            // theme.
            Game.EventSystem.Register<int>(EventType.ZoneReady, OnZoneReady);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            Timer?.Dispose();
            Timer = null;
            Game.EventSystem.UnRegister(EventType.ZoneReady, OnZoneReady);
        }

        protected override void StartTimer()
        {
            Timer?.Dispose();
            // The old timer is disposed first, so only one timer drives OnTimer.
            Timer = ThemeBossTimerConfig.CreateTimer(Config, StartTime);
            Timer.SetHandler(OnTimer).Start();
            SetupRankDate(Timer);
        }

        protected void SetupRankDate(ChainTimer timer)
        {
            // The rank date is the time of the rank start state for the current state; a 0 time
            // falls back to StartTime.
            m_RankDate = timer.GetStateTime(ThemeBossTimerState.GetRankStartState(timer.State));
            if (m_RankDate == 0)
                m_RankDate = StartTime;
        }

        protected override void OnStart(TimeScheduler scheduler)
        {
            ThemeModuleSystem.Start(Module, this);
            base.OnStart(scheduler);
        }

        protected override void OnStop(TimeScheduler scheduler)
        {
            ThemeModuleSystem.Stop(Module, this);
            base.OnStop(scheduler);
        }

        protected override void SyncModule(Role role)
        {
            SyncRole(role);
        }

        protected override void OnOpen(Role role, Theme theme)
        {
            // TaskStep records the step already handled, so OnStep can tell when a stage boundary
            // is crossed.
            theme.TaskStep = theme.Step;
            // A positive balanced stage on open is stored as ReceiveStep, which makes
            // DoExpiredBonus start share bonuses from stage 1.
            var new_receive_step = GetBalancedStage(theme.Step);
            if (new_receive_step > 0)
                (theme as ThemeBoss).ReceiveStep = new_receive_step;
        }

        protected override void OnClose(Role role, Theme theme)
        {
            if (IsServerActivated(theme))
                DoExpiredBonus(role, theme, MaxStage);
        }

        protected override void OnStep(Role role, Theme theme)
        {
            // Only moving into a different balanced stage pays expired bonuses and resets the boss
            // stage; e.g. steps 2 and 3 that both fall in stage 1 do nothing.
            var new_stage = GetBalancedStage(theme.Step);
            var old_stage = GetBalancedStage(theme.TaskStep);
            if (new_stage != old_stage)
            {
                DoExpiredBonus(role, theme, new_stage);
                (theme as ThemeBoss).ResetStage();
            }
            theme.TaskStep = theme.Step;
        }

        public int GetBalancedStage(int day)
        {
            // day * 86400 turns days into seconds for FindState. A state that is not a balance
            // state is not yet settled, so the previous stage is reported; e.g. a battle state of
            // stage 2 gives 1.
            var balance_state = Timer.FindState(day * 86400);
            var stage = ThemeBossTimerState.GetStage(balance_state);
            if (!ThemeBossTimerState.IsBalanceState(balance_state))
                stage = stage - 1;
            return stage;
        }

        private void DoExpiredBonus(Role role, Theme theme, int stage)
        {
            DoExpireTaskBonus(role, theme, true);
            var boss = theme as ThemeBoss;
            // With ReceiveStep set, share bonuses start at stage 1; otherwise they start one after
            // the balanced stage of TaskStep.
            var receive_step = boss.ReceiveStep > 0 ? 1 : GetBalancedStage(theme.TaskStep) + 1;
            DoShareBonus(role, boss, receive_step, stage, true, true);
        }

        private void OnTimer(ChainTimer timer)
        {
            SetupRankDate(timer);
            // Every tick refreshes the rank date; Balance runs only in balance states.
            if (ThemeBossTimerState.IsBalanceState(timer.State))
                Balance(RankDate);
        }

        private void OnZoneReady(int id)
        {
            SyncRemote();
        }

        public void SyncRole(Role role)
        {
            // Nothing is synced until the module has working data and the role holds this theme.
            var game_data = Module.GetWorking(ID);
            if (game_data is null)
                return;
            var theme = role.GetTheme<ThemeBoss>(ID);
            if (theme is null)
                return;
            if (theme.ServerTime != game_data.ServerTime)
                theme.ServerTime = game_data.ServerTime;
            if (theme.TargetDamage != game_data.TargetDamage)
                theme.TargetDamage = game_data.TargetDamage;
            // Only a damage change queues a Theme_Rush extra message; server time and target
            // damage are copied without one.
            if (theme.ServerDamage != game_data.Damage)
            {
                theme.ServerDamage = game_data.Damage;
                role.AddExtraMessage(MessageType.Theme_Rush, ID);
            }
        }

        public void Import(DData args)
        {
            // Data is looked up by the "version" argument, default 0; a successful import pushes
            // SyncRole to every role.
            ThemeBossData data = Module.GetValue(ID, args.QueryLong("version", 0));
            if (data is not null)
            {
                if (ThemeModuleSystem.ImportData(data, args))
                    SingleComponent<PlayerComponent>.Instance.BroadcastAction(SyncRole, "ThemeBoss");
            }
        }

        public string CheckChallenge(ThemeBoss theme, bool isSweep)
        {
            // Outside battle, balance states answer "not open" and all other states answer
            // "finished".
            if (!IsBattle)
                if (IsBalance)
                    return "Daily_Boss_NoOpen";
                else
                    return "Daily_Boss_Finish";
            return SingleComponent<ThemeComponent>.Instance.CheckThemeBossStart(theme, isSweep);
        }

        public async ETTask<DData> AddDamageAsync(Role role, long damage)
        {
            ThemeBossData working = Module.GetWorking(ID);
            if (working == null)
                return ResponseUtil.CommonError("Activity_Expired");
            // Damage is sent with the working data's stage; on success the role's view is
            // refreshed from module data.
            DData ret = await Api.Zone.SendZone(StartTime, ZoneActMessageType.AddDemage, new DData("id", ID, "stage", working.Stage, "damage", damage));
            if (ErrType.IsSuccess(ret))
                SyncRole(role);
            return ret;
        }

        private void SyncRemote()
        {
            // Only an opening theme posts SyncBoss, carrying the dist id.
            if (IsOpening())
            {
                var data = new DData("dist", App.DistId, "id", ID);
                Api.Zone.PostZone(StartTime, ZoneActMessageType.SyncBoss, data);
            }
        }

        private void DoShareBonus(Role role, ThemeBoss theme, int from, int to, bool expired, bool shipViaMail)
        {
            ThemeBossData game_data = Module.GetValue(ID, theme.StartTime);
            long server_time = theme.ServerTime;
            // count is the number of rewards per stage; reward number no = level * count + i + 1,
            // so level 2 with count 3 uses 7, 8 and 9.
            int count = CommonConfig.ThemeBossFills.Length;
            int total = 0;
            List<BonusInfo> bonusInfos = new List<BonusInfo>();
            for (int stage = from; stage <= to; stage++)
            {
                int index = 0;
                // An expired payout grants all count rewards of each stage. Otherwise index is one
                // past the damage-based bonus index for that stage's server day, and a stage with
                // no target config or a negative index is skipped.
                if (expired)
                {
                    index = count;
                }
                else
                {
                    var day = ThemeBossTimerConfig.GetServerDay(Timer, stage, server_time);
                    ThemeBossTargetConfig targetConfig = ThemeBossTargetConfigCategory.Instance.GetConfig(ID, day);
                    if (targetConfig is null)
                        continue;

                    index = targetConfig.GetBonusIndex(game_data.Damage);
                    if (index < 0)
                        continue;

                    index = index + 1;
                }
                // Stages are 1-based, reward levels 0-based.
                var level = stage - 1;
                ThemeBossTargetRewardConfig rewardConfig = ThemeBossTargetRewardConfigCategory.Instance.GetConfig(ID, level);
                if (rewardConfig != null)
                {
                    for (int i = 0; i < index; i++)
                    {
                        var no = level * count + i + 1;
                        // Each reward number is flagged and logged before payout, so repeated
                        // calls skip it.
                        if (!theme.IsBonused(no))
                        {
                            theme.SetBonused(no, true);
                            LogToDB(role, no, true, false);
                            List<BonusInfo> bonus = rewardConfig.GetBonus(i);
                            if (bonus != null)
                            {
                                bonusInfos.AddRange(bonus);
                                total++;
                            }
                        }
                    }
                }
            }
            // An expired payout clears ReceiveStep.
            if (expired)
                theme.ReceiveStep = 0;
            if (bonusInfos.Count > 0)
            {
                // Mail on expiry paths, direct grant for player claims.
                if (shipViaMail)
                {
                    SendBonus(role, theme, bonusInfos, true);
                }
                else
                {
                    role.GiveBonus(bonusInfos, Name);
                }
            }
        }

        public string ReceiveAllReward(Role role, ThemeBoss theme, bool isFill)
        {
            ThemeBossData game_data = Module.GetWorking(ID);
            if (game_data == null)
                return "Data_Error";

            // isFill pays stages 1 to ReceiveStep as expired, with all rewards; otherwise only the
            // current Stage is paid by damage.
            int start = isFill ? 1 : Stage;
            int end = isFill ? theme.ReceiveStep : Stage;

            DoShareBonus(role, theme, start, end, isFill, false);

            return null;
        }
    }
}
