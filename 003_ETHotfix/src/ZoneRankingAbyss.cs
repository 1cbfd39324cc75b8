/*
 * Period 2 zone ranking whose unlock score is the role's abyss score, or 0 when the role has no
 * abyss info.
 */
using ETModel;
using System;

namespace ETHotfix
{
	class ZoneRankingAbyss : AZoneRankHandler
	{
		public override int Type => 1012;
		protected override int Period => 2;

		protected override long GetUnlockScore(Role role)
		{
			return role.AbyssInfo?.Score ?? 0;
		}
	}
}
