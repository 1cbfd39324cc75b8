/*
 * Six info tags from 0; the default value is None.
 */
namespace ETHotfix
{
	public enum CollectionInfoTag
	{
		None = 0,
		Active = 1,
		Star = 2,
		Upgrade = 3,
		View = 4,
		ViewOther = 5,
	}
}
