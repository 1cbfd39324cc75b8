/*
 * Period 1 legion zone ranking using the legion base unchanged.
 */
using ETModel;
using System;

namespace ETHotfix
{
	class ZoneRankingLegionWar : AZoneLegionRank
	{
		public override int Type => 1006;
		protected override int Period => 1;
	}
}
