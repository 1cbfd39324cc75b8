/*
 * Int constants rather than an enum: 0 for None and 1 for IgnoreDef.
 */
namespace ETHotfix
{
	public static class DamageCalType
	{
		public const int None = 0;
		public const int IgnoreDef = 1;
	}
}
