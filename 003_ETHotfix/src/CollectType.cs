/*
 * Collect kinds numbered 1–3; none equals the default 0.
 */
namespace ETHotfix
{
	public enum CollectType
	{
		Common = 1,
		Limit = 2,
		Special = 3,
	}
}
