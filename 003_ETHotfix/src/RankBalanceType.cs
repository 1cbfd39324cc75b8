/*
 * Integer codes for the two rank balance kinds, default and daily.
 */
using ETModel;

namespace ETHotfix
{
	public class RankBalanceType
	{
		public const int Default = 0;
		public const int Daily = 1;
	}
}
