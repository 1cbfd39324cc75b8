/*
 * Permanent home guard board (Period 99) with no extra rules.
 */
using System;
using ETModel;

namespace ETHotfix
{
	// 家园守护排行
	
	public class RankingHomeGuard : ARankHandler
	{
		public override int Type => 24;
		protected override int Period => 99;
	}
}
