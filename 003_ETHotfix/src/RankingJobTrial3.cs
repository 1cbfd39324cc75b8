/*
 * Permanent board (Period 99) for the third job trial, Type 40.
 */
using ETModel;

namespace ETHotfix
{
	// 职业试炼-秘术
	
	public class RankingJobTrial3 : ARankHandler
	{
		public override int Type => 40;
		protected override int Period => 99;
	}
}
