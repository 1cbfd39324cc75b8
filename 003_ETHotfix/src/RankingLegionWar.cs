/*
 * Weekly (Period 1) legion war board built on the legion rank base.
 */
using System;
using ETModel;

namespace ETHotfix
{
	// 军团战
	
	public class RankingLegionWar : ALegionRank
	{
		public override int Type => 20;
		protected override int Period => 1;
	}
}
