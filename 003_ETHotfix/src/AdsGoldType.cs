/*
 * Two ad gold kinds, with None as the zero default.
 */
namespace ETHotfix
{
	public enum AdsGoldType
	{
		None = 0,
		Battle = 1,
	}
}
