/*
 * Zone daily boss ranking keyed by the version of the daily boss component. Sort values are the
 * raw score in both directions, so join time plays no part in ordering. Any positive score is
 * accepted, with no zone-support or unlock check.
 */
using System;
using ETModel;

namespace ETHotfix
{
	class ZoneRankingDailyBoss : AZoneRankHandler
	{
		public override int Type => 1017;
		protected override int Period => 98;
		protected string m_RankTitle = App.ToLocalize("Mail_ZoneDailyBosslyTitle");

		protected override long BuildSortValue(int subType, long score, long joinTime)
		{
			// Skipping the join-time part means equal scores are not separated by join time.
			return score;
		}

		protected override void ResolveScore(IRankEntry entry, int subType, double sortValue)
		{
			entry.Score = (long)sortValue;
		}

		protected override long GetLimitedStartTime(int subType, long time)
		{
			return time;
		}

		protected override long GetDefaultRankDate()
		{
			if (App.AppType.Is(AppType.GameServer))
			{
				// Game servers read the version from the daily boss component, other servers from
				// the zone daily boss component.
				return SingleComponent<DailyBossComponent>.Instance.Version;
			}
			return SingleComponent<ZoneDailyBossComponent>.Instance.Version;
		}

		protected override bool CheckRule(Role role, int subType, long score, long rankDate, long joinTime)
		{
			return score > 0;
		}

		protected override string GetMailBonusTitle(RankConfig config, RankRecord record, long rankDate, int balanceType)
		{
			return m_RankTitle;
		}

		protected override string GetMailBonusContent(RankConfig config, RankRecord record, long rankDate, int balanceType)
		{
			int bossIndex = DailyBossConfig.GetBossIndex(rankDate);
			// The mail content key ends in the boss index for the rank date plus one, so index 0
			// selects the key ending in 1.
			return App.ToLocalize($"Mail_ZoneDailyBosslyContent{bossIndex + 1}", record.Rank);
		}
	}
}
