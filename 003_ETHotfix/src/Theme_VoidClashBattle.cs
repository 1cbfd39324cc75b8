/*
 * Ranked step-task theme driven by a ChainTimer whose states give battle and balance phases and a
 * stage number. Timer ticks refresh the rank date and run Balance in balance states. DoRankBonus
 * maps the rank date back to a timer state and mails each ranked record a rank reward and a dan
 * reward, adding their MRankScore values to that record's rank score and reporting the totals to
 * the zone. Each role step pays and resets daily tasks, and entering a new stage resets the role's
 * progress, levels and scores.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class Theme_VoidClashBattle : Theme_RankStepTask
    {
        /// <summary>
        /// Rules apply only in battle or balance states.
        /// </summary>
        public override bool CheckRule() => VoidClashBattleState.IsBattle(this.Timer.State) || VoidClashBattleState.IsBalance(this.Timer.State);

        protected override void OnClose(Role role, Theme theme)
        {
        }

        protected override void OnStep(Role role, Theme theme)
        {
            this.DoExpireTaskBonus(role, theme);
            theme.ResetDailyTask();
            this.SetTaskStep(theme);
            ((VoidClashBattle)theme).JoinTimes = 0;
            // ShareProgValue holds the stage minus one that the role's data belongs to; a
            // mismatch, e.g. Stage 3 against a stored 1, means a new stage has begun.
            int stage = this.Stage - 1;
            if (theme.ShareProgValue != stage)
            {
                theme.ShareProgValue = stage;
                theme.ClearTaskBonused();
                theme.ProgValue = 0;
                var theme1 = (VoidClashBattle)theme;
                if (theme1 != null)
                {
                    // Levels restart at 100 and scores at 0 for the new stage.
                    theme1.NewLevel1 = 100;
                    theme1.NewLevel2 = 100;
                    theme1.NewLevel3 = 100;

                    theme1.NewScore1 = 0;
                    theme1.NewScore2 = 0;
                    theme1.NewScore3 = 0;

                    theme1.MaxLevel1 = 100;
                    theme1.MaxLevel2 = 100;
                    theme1.MaxLevel3 = 100;

                    theme1.MaxScore1 = 0;
                    theme1.MaxScore2 = 0;
                    theme1.MaxScore3 = 0;
                }
            }
        }

        /// <summary>
        /// Created in StartTimer; Stage, IsBattle and CheckRule read its state, and OnDispose
        /// disposes it.
        /// </summary>
        public ChainTimer Timer;

        public override int Stage => VoidClashBattleState.GetStage(this.Timer.State);

        public bool IsBattle => VoidClashBattleState.IsBattle(this.Timer.State);

        protected override void StartTimer()
        {
            Timer?.Dispose();
            // The old timer is disposed so only one drives OnTimer.
            Timer = VoidClashBattleTimerConfig.CreateTimer(StartTime);
            this.Timer.SetHandler(OnTimer).Start();
            SetupRankDate(Timer);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            Timer?.Dispose();
            Timer = null;
        }

        protected void SetupRankDate(ChainTimer timer)
        {
            // The rank date is the time of the rank start state matching the current state.
            m_RankDate = timer.GetStateTime(VoidClashBattleState.GetRankStartState(timer.State));
        }

        private void OnTimer(ChainTimer timer)
        {
            SetupRankDate(timer);
            if (VoidClashBattleState.IsBalance(timer.State))
            {
                Balance(RankDate);
            }
        }

        /// <summary>
        /// Titles are localized once when the type initializes; content fields hold keys localized
        /// per mail with stage and rank arguments.
        /// </summary>
        private static string Mail_VoidClashTitle1 = Mail.Localize("Mail_VoidClashTitle1");
        private static string Mail_VoidClashTitle2 = Mail.Localize("Mail_VoidClashTitle2");
        private static string Mail_VoidClashRankContent1 = "Mail_VoidClashRankContent1";
        private static string Mail_VoidClashRankContent2 = "Mail_VoidClashRankContent2";


        public override void DoRankBonus(IEnumerable<RankRecord> datas, long time, long rankDate = 0)
        {
            // A negative state means the rank date lies outside the timer; an error is logged and
            // no rewards go out.
            int state = Timer.GetTimeState(rankDate);
            if (state < 0)
            {
                Log.Error($"主题活动({Name}/{ID})结算排行时间异常{DateMgr.Game.GetTimeDesc(rankDate, "yyyyMMddHHmmss")}");
                return;
            }
            DoRankBonusEx(state, datas, time);
        }

        private async void DoRankBonusEx(int state, IEnumerable<RankRecord> datas, long time)
        {
            int stage = VoidClashBattleState.GetStage(state);
            var category = Config.GetCategory2<RankBonusConfigCategory>();
            var addData = new DData();
            // add sums MRankScore from the rank reward and from the first matching dan config.
            foreach (var data in datas)
            {
                int add = 0;
                RankBonusConfig rankBonusConfig = category.GetRankBonus(stage, data.Rank);
                if (rankBonusConfig != null)
                {
                    //排行奖励
                    var mail = Mail.Personal.Create(Mail_VoidClashTitle1, Mail.Localize(Mail_VoidClashRankContent1, stage, data.Rank));
                    mail.SetAttach(rankBonusConfig.GetBonusList(), Name);
                    mail.SetSendTime(time);
                    MailComponentSystem.Post(mail, data.Guid);

                    add += rankBonusConfig.QueryInt("MRankScore");
                }
                var danConfigs = VoidClashBattleDanConfigCategory.Instance.Values;
                // Only the first dan whose NeedScore is reached is paid, so the order of Values
                // decides; e.g. with dans at 1000 and 500 listed in that order, a score of 1200
                // gets only the 1000 dan.
                foreach (VoidClashBattleDanConfig danConfig in danConfigs)
                {
                    if (data.Score >= danConfig.NeedScore)
                    {
                        //段位发奖
                        var mail = Mail.Personal.Create(Mail_VoidClashTitle2, Mail.Localize(Mail_VoidClashRankContent2, stage, Mail.Localize($"VC_RankId{danConfig.Id}")));
                        mail.SetAttach(danConfig.GetBonusInfos(), Name);
                        mail.SetSendTime(time);
                        MailComponentSystem.Post(mail, data.Guid);

                        add += danConfig.QueryInt("MRankScore");
                        break;
                    }
                }
                // Only records with a positive total get a score increment and an entry in addData
                // keyed by Guid.
                if (add > 0)
                {
                    await SingleComponent<ThemeComponent>.Instance.TryIncrementRankScoreAsync((int)ThemeType.VoidClashBattle, ID, data.Guid, add, StartTime);
                    addData.Set(data.Guid, add);
                }
            }
            // All additions go to the zone in one message once every record is processed.
            await Api.Zone.SendZone(StartTime, ZoneActMessageType.RallyMatchResetRunaway, new DData("adds", addData, "id", ID));
        }
    }
}
