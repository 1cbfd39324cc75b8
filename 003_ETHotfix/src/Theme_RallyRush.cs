/*
 * Runs guessing rounds on a ChainTimer whose progress (Time, State) is kept in the RallyRushModule
 * working data for this activity ID. The module starts either on start or when the theme is
 * scheduled while open, and the timer is rebuilt from the saved time and state. Each timer node
 * calls OnTimer, which resets on state 1, ignores some states and otherwise scores the round in
 * BalanceVote. Scores go into the rank table and, for each player, into ThemeModuleSystem.Balance,
 * either directly or through a PushRallyRush push. A charge handler registered in OnInitialized
 * and removed in OnDispose grants SeniorBetCoin, which is mailed out as items on expiry.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 新年乱斗
    /// </summary>
    public class Theme_RallyRush : Theme_RankHomoTask
    {
        /// <summary>
        /// Shared module that holds the working RallyRushData per activity; it is fetched in
        /// OnInitialized and read by every timer path.
        /// </summary>
        protected ETModel.RallyRushModule m_Module;

        /// <summary>
        /// Current round timer; CreateTimer disposes any previous one before replacing it, and
        /// OnDispose releases it.
        /// </summary>
        public ETModel.ChainTimer Timer;

        public override void Reset()
        {
            base.Reset();
            ThemeModuleSystem.Clear(m_Module, this);
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Module = ThemeComponentSystem.GetModule<ETModel.RallyRushModule>(ETModel.SingleComponent<ETModel.ThemeComponent>.Instance, "RallyRush");
            // Must stay paired with the UnRegister in OnDispose, or the handler keeps firing for a
            // disposed theme.
            ETModel.Game.EventSystem.Register<ETModel.Role, int>(10002, RoleRecordCharged);
        }

        protected override void DoExpireTaskBonus(ETModel.Role role, ETModel.Theme theme, bool expired = true)
        {
            base.DoExpireTaskBonus(role, theme, expired);

            // Each leftover SeniorBetCoin becomes 50 of bonus 1002, so 3 left gives a mail
            // carrying 150.
            int times = ((ETModel.RallyRush)theme).SeniorBetCoin;
            if (times > 0)
            {
                var bonuses = ETModel.BonusInfos.Create().AddAsItem(ETModel.BonusInfo.Build(1002, times * 50));
                MailComponentSystem.Post(ETModel.Mail.Personal.Create(ActivitiesConfig.GetMailExpiredTitle(theme.GetConfig().Name), ActivitiesConfig.GetMailExpiredContent(theme.GetConfig().Name)).SetAttach(bonuses.ToArray(), "活动过期", false), role.Guid);
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // A new delegate over the same method and instance compares equal, so this removes the
            // handler added in OnInitialized.
            ETModel.Game.EventSystem.UnRegister(10002, new System.Action<ETModel.Role, int>(RoleRecordCharged));
            Timer?.Dispose();
            Timer = null;
        }

        protected override void OnScheduled(bool runInitEvent)
        {
            base.OnScheduled(runInitEvent);
            ScheduleModule();
        }

        protected override void OnStart(TimeScheduler scheduler)
        {
            // The module starts before CreateTimer because CreateTimer reads the module's working
            // data and makes no timer without it.
            ThemeModuleSystem.Start(m_Module, this);
            base.OnStart(scheduler);
            CreateTimer();
        }

        protected override void OnStop(TimeScheduler scheduler)
        {
            ThemeModuleSystem.Clear(m_Module, this);
            ThemeModuleSystem.Stop(m_Module, this);
            base.OnStop(scheduler);
        }

        /// <summary>
        /// Left empty so no base step logic runs; rounds advance only through Timer.
        /// </summary>
        protected override void OnStep(TimeScheduler scheduler)
        {
        }

        private void ScheduleModule()
        {
            // Lets a scheduled instance match its current state: when open, the module and timer
            // start; otherwise the working data is cleared and the module stopped.
            if (IsOpening())
            {
                ThemeModuleSystem.Start(m_Module, this);
                CreateTimer();
            }
            else
            {
                ThemeModuleSystem.Clear(m_Module, this);
                ThemeModuleSystem.Stop(m_Module, this);
            }
        }

        private void CreateTimer()
        {
            Timer?.Dispose();
            var working = m_Module.GetWorking(ID);
            if (working != null)
            {
                // The timer spans StartTime plus Config.Duration and resumes at the saved Time and
                // State rather than from the beginning.
                Timer = RallyRushConfig.CreateTimer(StartTime, Config.Duration);
                Timer.SetHandler(OnTimer).Start(working.Time, working.State);
            }
        }

        private void OnTimer(ChainTimer timer)
        {
            var data = m_Module.GetWorking(ID);
            if (data == null)
                return;

            switch (timer.State)
            {
                // State 1 begins a new cycle: stored guesses are cleared and Time is set to the
                // timer's start, which CreateTimer later resumes from.
                case 1:
                    data.Clear();
                    data.Time = timer.StartTime;
                    break;

                // These states only record progress; no round is scored.
                case 0:
                case 100:
                case 210:
                case 320:
                    break;

                default:
                    BalanceVote(data, timer);
                    break;
            }
            // Saved after every node, ignored ones included, so CreateTimer resumes at the latest
            // state.
            data.State = timer.State;
        }

        private void BalanceVote(RallyRushData data, ChainTimer timer)
        {
            var nodeTime = timer.GetNodeTime();
            var round = RallyRushState.GetRound(timer.State);
            ETModel.Log.Event($"[{"RallyRush"}({Name}/{ID}-{Scheduler.StartTimeDesc})] {timer.GetNodeTimeDesc()}结算第{round}轮竞猜");

            // Seeding from the node time makes the rankings repeatable for the same node.
            using (ETModel.RandomX rnd = ETModel.RandomX.Get(RallyRushConfig.GenerateSeed(nodeTime)))
            {
                var rankings = RallyRushConfig.GetRankings(rnd);
                var scoreTable = CommonConfig.RallyRushScores;
                List<int> heroTable = new List<int>();
                List<int> scoreBoard = new List<int>();
                List<string> playerBoard = new List<string>();
                foreach (KeyValuePair<string, object> player in data.GetReadOnlyData())
                {
                    if (RallyRushData.ReservedKeys.Contains(player.Key))
                        continue;

                    if (player.Value is int[] extra)
                    {
                        // extra[0] is the running score and extra[1] the hero value sent to the
                        // rank; this round's guess is read through a FragmentArray32 view of
                        // extra.
                        ETModel.FragmentArray32 array = new ETModel.FragmentArray32(extra, 2, 4);
                        int guessPos = array.Get(round);
                        // A guess of 0 or below is skipped. guessPos is 1-based: a guess of 2
                        // reads rankings[1], and that value indexes scoreTable, so if rankings[1]
                        // is 5 and scoreTable[5] is 30, extra[0] grows by 30.
                        if (guessPos > 0)
                        {
                            int score = scoreTable[rankings[guessPos - 1]];
                            extra[0] += score;
                            // scoreBoard, playerBoard and heroTable are parallel lists, so index i
                            // in each describes the same player for TryInsert.
                            scoreBoard.Add(extra[0]);
                            playerBoard.Add(player.Key);
                            heroTable.Add(extra[1]);
                            // If SendAction returns false, the same balance is queued as a
                            // PushRallyRush push carrying id, time and score.
                            if (!ETModel.SingleComponent<ETModel.PlayerComponent>.Instance.SendAction(player.Key, r => ThemeModuleSystem.Balance(m_Module, r, ID, StartTime, score), nameof(PushRallyRush)))
                            {
                                var args = new ETModel.DData("id", ID, "time", StartTime, "score", score);
                                ETModel.SingleComponent<ETModel.PlayerComponent>.Instance.Push(player.Key, nameof(PushRallyRush), args);
                            }
                        }
                    }
                }

                if (playerBoard.Count > 0)
                {
                    Api.Rank.TryInsert(RankType, ID, playerBoard, scoreBoard, heroTable, RankDate);
                }
            }
            // New seeds are generated from the timer only after the round has been scored with the
            // current one.
            data.Seeds = RallyRushConfig.GenerateSeeds(timer);
        }

        private void RoleRecordCharged(ETModel.Role role, int amount)
        {
            // Counts only when the role has this theme and its Daily.Charge equals the charged
            // amount; with Daily.Charge 60 and an amount of 30, nothing is added.
            if (role.GetTheme<ETModel.RallyRush>(ID) is ETModel.RallyRush module && role.Daily.Charge == amount)
            {
                module.SeniorBetCoin += 2;
            }
        }
    }

    /// <summary>
    /// Applies the balance that BalanceVote pushes when SendAction returns false; the id, time and
    /// score keys must match those BalanceVote writes.
    /// </summary>
    public class PushRallyRush : ETModel.IPushHandler
    {
        public override string Name => nameof(PushRallyRush);

        public override async ETTask Run(ETModel.Role role, ETModel.DData args)
        {
            ETModel.RallyRushModule module = ThemeComponentSystem.GetModule<ETModel.RallyRushModule>(ETModel.SingleComponent<ETModel.ThemeComponent>.Instance, "RallyRush");
            ThemeModuleSystem.Balance(module, role, args.QueryInt("id"), args.QueryLong("time"), args.QueryInt("score"));
            await ETTask.CompletedTask;
        }
    }
}
