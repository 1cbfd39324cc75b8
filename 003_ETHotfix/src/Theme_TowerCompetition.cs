/*
 * Balances a stage-based tower ranking on each step, moves RankDate to the next stage and then
 * copies rank data for that new date in the background. Mails take their bonuses from
 * TowerCompetitionStepConfigCategory by stage and rank, and ranks without a config are skipped.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 塔楼竞争，与每日类型活动规则类似
    /// </summary>
    public class Theme_TowerCompetition : Theme_Rank
    {
        private static readonly string Mail_TowerCompetitionTitle = ETModel.Mail.Localize("Mail_TowerCompetitionTitle");

        protected override void StartTimer()
        {
            SetupStepBalance();
        }

        protected override void OnStep(TimeScheduler scheduler)
        {
            Balance(RankDate);
            SetupStepBalance();
            // Runs after SetupStepBalance, so the copy uses the updated RankDate.
            TryCopyRank();
        }

        protected override void OnStop(TimeScheduler scheduler)
        {
            Balance(RankDate);
        }

        private void TryCopyRank()
        {
            TryCopyRankAsync(RankDate).Coroutine();
        }

        public async ETModel.ETVoid TryCopyRankAsync(long rankDate)
        {
            await Api.Rank.TryCopyAsync(8, 0, RankType, ID, rankDate, -1);
            ETModel.Log.EventYellow($"主题活动({Name}/{ID}) 完成排行复制插入，排行时间 [{GetTimeDesc(rankDate)}]");
        }

        public override void DoRankBonus(System.Collections.Generic.IEnumerable<ETModel.RankRecord> datas, long time, long rankDate = 0)
        {
            int step = GetStep(rankDate);
            foreach (ETModel.RankRecord data in datas)
            {
                var config = TowerCompetitionStepConfigCategory.Instance.GetRankBonus(step, data.Rank);
                if (config != null)
                {
                    // The mail shows the stage as step + 1, so stage index 0 reads as 1.
                    MailComponentSystem.Post(ETModel.Mail.Personal.Create(Mail_TowerCompetitionTitle, ETModel.Mail.Localize(new object[] { "Mail_TowerCompetitionContent", step + 1, data.Rank })).SetAttach(config.GetBonusList(), "黑潮竞逐", false).SetSendTime(time), data.Guid);
                }
            }
        }
    }
}
