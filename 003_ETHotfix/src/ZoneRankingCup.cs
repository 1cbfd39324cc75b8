/*
 * Zone cup ranking whose default date is the start time of the cup timer. Game servers read it
 * from the cup match component, other servers from the zone cup component. Only positive scores
 * from roles that unlocked cup dan count, and displayed scores drop the low 10 bits of the
 * resolved value.
 */
using ETModel;
using System;

namespace ETHotfix
{
	class ZoneRankingCup : AZoneRankHandler
	{
		public override int Type => 1009;
		protected override int Period => 98;
		protected string m_RankTitle = App.ToLocalize("Mail_ZoneCupRankTitle");
		protected override long GetDefaultRankDate()
		{
			if (App.AppType.Is(AppType.GameServer))
			{
				return SingleComponent<CupMatchComponent>.Instance.Timer.StartTime;
			}
			return SingleComponent<ZoneCupComponent>.Instance.Timer.StartTime;
		}

		protected override long GetLimitedStartTime(int subType, long time)
		{
			// The start time is used unchanged.
			return time;
		}

		protected override bool CheckRule(Role role, int subType, long score, long rankDate, long joinTime)
		{
			if (!(score > 0)) { return false; }
			return role.IsUnlock(UnlockKind.ZoneCupDan);
		}

		protected override void ResolveScore(IRankEntry entry, int subType, double sortValue)
		{
			base.ResolveScore(entry, subType, sortValue);
			// For example, a resolved score of 5120 is shown as 5.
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
			return App.ToLocalize("Mail_ZoneCupRankContent", record.Rank);
		}
	}
}
