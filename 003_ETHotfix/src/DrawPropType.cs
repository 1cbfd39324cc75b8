/*
 * Three draw prop kinds from 0; the default value is None.
 */
namespace ETHotfix
{
	public enum DrawPropType
	{
		None = 0,
		Common = 1,
		View = 2,
	}
}
