/*
 * Permanent board (Period 99) for the fourth job trial, Type 41.
 */
using ETModel;

namespace ETHotfix
{
	// 职业试炼-狂战
	
	public class RankingJobTrial4 : ARankHandler
	{
		public override int Type => 41;
		protected override int Period => 99;
	}
}
