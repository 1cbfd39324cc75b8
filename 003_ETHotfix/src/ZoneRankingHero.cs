/*
 * Period 99 hero zone ranking. Its unlock score is the role's stored zone hero power, and each
 * member's payload is the figure's hero value, 0 when absent.
 */
using ETModel;
using System;

namespace ETHotfix
{
	class ZoneRankingHero : AZoneRankHandler
	{
		public override int Type => 1002;
		protected override int Period => 99;

		protected override long GetUnlockScore(Role role)
		{
			return role.SerProfile.RankZoneHeroPower;
		}

		protected override void Resolve(RankMember member, DData figure)
		{
			base.Resolve(member, figure);
			member.Payload = figure.QueryInt("hero", 0);
		}
	}
}
