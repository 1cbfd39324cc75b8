/*
 * Three tip states from 0; the default value is None.
 */
namespace ETHotfix
{
	public enum CollectionTipState
	{
		None = 0,
		Open = 1,
		Anim = 2,
	}
}
