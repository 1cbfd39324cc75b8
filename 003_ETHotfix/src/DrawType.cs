/*
 * Draw kinds numbered 0–5; the default value is None.
 */
namespace ETHotfix
{
	public enum DrawType
	{
		None = 0,
		Race = 1,
		Friend = 2,
		Theme = 3,
		Normal = 4,
		Score = 5,
	}
}
