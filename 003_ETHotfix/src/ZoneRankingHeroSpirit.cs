/*
 * Period 99 zone ranking that keeps all base behavior.
 */
using ETModel;
using System;

namespace ETHotfix
{
	class ZoneRankingHeroSpirit : AZoneRankHandler
	{
		public override int Type => 1019;
		protected override int Period => 99;
	}
}
