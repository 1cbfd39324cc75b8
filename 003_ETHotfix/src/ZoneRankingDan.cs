/*
 * Zone dan ranking routed to the zone server for the current dan season, or for the date derived
 * from rankDate when one is given. Only positive scores from roles that unlocked cup dan count,
 * and the payload is the figure's mpw. Rewards go out as up to two mails. The base rank bonus mail
 * is sent first. A second mail follows only when a dan config matches the record's score and rank
 * and that config has rank bonus items.
 */
using ETModel;
using System;

namespace ETHotfix
{
	class ZoneRankingDan : AZoneRankHandler
	{
		public override int Type => 1003;
		protected override int Period => 1;
		protected string m_RankTitle = App.ToLocalize("Mail_ZoneDanRewardTitle1");
		protected string m_DanTitle = App.ToLocalize("Mail_ZoneDanRewardTitle2");

		protected override CrossServerConfig GetZoneServer(int subType, long rankDate)
		{
			long dan = CupMatchSystem.GetDanSeason(SingleComponent<CupMatchComponent>.Instance);
			// A rankDate of 0 or less keeps the season read from the cup match component.
			if (rankDate > 0)
			{
				dan = GetRankDate(subType, rankDate);
			}
			return App.GameServerConfig.GetZoneServer(dan);
		}

		protected override bool CheckRule(Role role, int subType, long score, long rankDate, long joinTime)
		{
			if (!(score > 0)) { return false; }
			return role.IsUnlock(UnlockKind.ZoneCupDan);
		}

		protected override void Resolve(RankMember member, DData figure)
		{
			base.Resolve(member, figure);
			member.Payload = (int)figure.QueryLong("mpw", 0L);
		}

		protected override void SendRankBonus(RankConfig config, RankBonusConfig bonusConfig, RankRecord data, long rankDate, long bonusTime, int balanceType)
		{
			base.SendRankBonus(config, bonusConfig, data, rankDate, bonusTime, balanceType);
			// The stored score is cast to int and used with the rank to pick the dan config.
			var danConfig = ZoneDanConfigCategory.Instance.GetConfig((int)data.Score, data.Rank);
			// With no matching config or no bonus items, only the base mail is sent.
			if (danConfig == null) { return; }
			DData[] rankBonus = danConfig.GetRankBonus();
			if (rankBonus == null) { return; }
			// The second mail carries the dan bonus items and is sent at the same bonusTime as the
			// base reward.
			MailComponentSystem.Post(
				Mail.Personal.Create(m_DanTitle, Mail.Localize("Mail_ZoneDanRewardContent2", $"CR_Name{danConfig.Id}"))
					.SetAttach(rankBonus, "跨服段位赛", false)
					.SetSendTime(bonusTime),
				data.Guid);
		}

		protected override string GetMailBonusTitle(RankConfig config, RankRecord record, long rankDate, int balanceType)
		{
			return m_RankTitle;
		}

		protected override string GetMailBonusContent(RankConfig config, RankRecord record, long rankDate, int balanceType)
		{
			return App.ToLocalize("Mail_ZoneDanRewardContent1", record.Rank);
		}
	}
}
