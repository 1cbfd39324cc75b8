/*
 * Three enemy ranks from 0; the default value is Ordinary.
 */
namespace ETHotfix
{
	public enum BattleEnemyType
	{
		Ordinary = 0,
		Elite = 1,
		Boss = 2,
	}
}
