/*
 * Permanent board (Period 99) for the first job trial, Type 38.
 */
using ETModel;

namespace ETHotfix
{
	// 职业试炼-斗皇
	
	public class RankingJobTrial1 : ARankHandler
	{
		public override int Type => 38;
		protected override int Period => 99;
	}
}
