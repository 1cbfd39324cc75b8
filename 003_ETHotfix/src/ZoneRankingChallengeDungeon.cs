/*
 * Period 99 zone ranking, so it lives on the single configured cross server and is merged.
 */
using ETModel;
using System;

namespace ETHotfix
{
	class ZoneRankingChallengeDungeon : AZoneRankHandler
	{
		public override int Type => 1018;
		protected override int Period => 99;
	}
}
