/*
 * Upgrade steps 1 and 2, with Init set apart at 9.
 */
namespace ETHotfix
{
	public enum CollectionUpgrade
	{
		Active = 1,
		StarUp = 2,
		Init = 9,
	}
}
