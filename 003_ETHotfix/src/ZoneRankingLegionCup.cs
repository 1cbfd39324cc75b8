/*
 * Legion cup zone ranking built on the legion base. Its default date is the start time of the
 * legion cup timer, read from the match component on game servers and the zone component
 * elsewhere. It accepts positive scores from roles that unlocked the legion cup, skipping the
 * legion base's zone-support check. Displayed scores drop the low 10 bits of the resolved value.
 */
using ETModel;
using System;

namespace ETHotfix
{
	class ZoneRankingLegionCup : AZoneLegionRank
	{
		public override int Type => 1011;
		protected override int Period => 98;
		protected string m_RankTitle = App.ToLocalize("Mail_LegionCupRankTitle");
		protected override long GetDefaultRankDate()
		{
			if (App.AppType.Is(AppType.GameServer))
			{
				return SingleComponent<LegionCupMatchComponent>.Instance.Timer.StartTime;
			}
			return SingleComponent<ZoneLegionCupComponent>.Instance.Timer.StartTime;
		}

		protected override long GetLimitedStartTime(int subType, long time)
		{
			return time;
		}

		protected override bool CheckRule(Role role, int subType, long score, long rankDate, long joinTime)
		{
			if (!(score > 0)) { return false; }
			return role.IsUnlock(UnlockKind.LegionCup);
		}

		protected override void ResolveScore(IRankEntry entry, int subType, double sortValue)
		{
			base.ResolveScore(entry, subType, sortValue);
			// For example, a resolved score of 3072 is shown as 3.
			entry.Score >>= 10;
		}

		protected override void Resolve(RankMember member, DData figure)
		{
			base.Resolve(member, figure);
			// The mpw value is read as a long and truncated to int.
			member.Payload = (int)figure.QueryLong("mpw", 0L);
		}

		protected override string GetMailBonusTitle(RankConfig config, RankRecord record, long rankDate, int balanceType)
		{
			return m_RankTitle;
		}

		protected override string GetMailBonusContent(RankConfig config, RankRecord record, long rankDate, int balanceType)
		{
			return App.ToLocalize("Mail_ZoneLegionCupRankContent", record.Rank);
		}
	}
}
