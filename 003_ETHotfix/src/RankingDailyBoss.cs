/*
 * Daily boss board on the limited period (98), keyed by DailyBossComponent's Version and storing
 * raw scores without join-time packing. Each rewarded player gets a refresh push after the base
 * bonus mail. The mail content text is picked by the boss index for the rank date.
 */
using System;
using ETModel;

namespace ETHotfix
{
	// 日常：单日BOSS
	
	public class RankingDailyBoss : ARankHandler
	{
		public override int Type => 18;

		protected override int Period => 98;

        protected override long BuildSortValue(int subType, long score, long joinTime)
		{
			// The raw score is stored, so when two scores tie, Comparer falls back to the guid to
			// order them.
			return score;
		}

        protected override void ResolveScore(IRankEntry entry, int subType, double sortValue)
		{
			entry.Score = (long)sortValue;
		}

		protected override long GetLimitedStartTime(int subType, long time)
		{
			// The given time is used as the window start unchanged, so the default rank date is
			// the Version itself.
			return time;
		}

		protected override long GetDefaultRankDate()
		{
			return SingleComponent<DailyBossComponent>.Instance.Version;
		}

		protected override bool CheckRule(Role role, int subType, long score, long rankDate, long joinTime)
		{
			return score > 0;
		}

		protected override void SendRankBonus(RankConfig config, RankBonusConfig bonusConfig, RankRecord record, long rankDate, long bonusTime, int balanceType)
        {
            base.SendRankBonus(config, bonusConfig, record, rankDate, bonusTime, balanceType);

			Api.Player.Push(record.Guid, "PushDaliyBossPlayerRefresh", new DData("p1", bonusTime, "p3", balanceType));
		}

		protected override RankBonusConfigCategory GetBalanceBonusCategory(RankConfig config, int balanceType)
		{
			return config.GetBonusCategory();
		}

		protected override string GetMailBonusTitle(RankConfig config, RankRecord record, long rankDate, int balanceType)
		{
			return m_RankTitle;
		}

		protected override string GetMailBonusContent(RankConfig config, RankRecord record, long rankDate, int balanceType)
		{
			var index = DailyBossConfig.GetBossIndex(rankDate);
			// The content key is Mail_DailyBossContent followed by the boss index plus one, so
			// index 0 selects Mail_DailyBossContent1.
			return App.ToLocalize($"Mail_DailyBossContent{index + 1}" , record.Rank);
		}

		protected string m_RankTitle = App.ToLocalize("Mail_DailyBossTitle");

	}
}
