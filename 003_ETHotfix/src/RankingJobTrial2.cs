/*
 * Permanent board (Period 99) for the second job trial, Type 39.
 */
using ETModel;

namespace ETHotfix
{
	// 职业试炼-圣殿
	
	public class RankingJobTrial2 : ARankHandler
	{
		public override int Type => 39;
		protected override int Period => 99;
	}
}
