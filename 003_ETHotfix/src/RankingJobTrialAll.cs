/*
 * Permanent board (Period 99) for the combined job trial, Type 37.
 */
using ETModel;

namespace ETHotfix
{
	// 职业试炼
	
	public class RankingJobTrialAll : ARankHandler
	{
		public override int Type => 37;
		protected override int Period => 99;
	}
}
