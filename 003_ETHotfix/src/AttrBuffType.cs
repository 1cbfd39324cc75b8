/*
 * Buff target kinds with gaps; None (0) is the default value.
 */
namespace ETHotfix
{
	public enum AttrBuffType
	{
		None = 0,
		AllBuff = 1,
		JobBuff = 7,
		TypeBuff = 8,
		EnemyHeroBuff = 10,
		EnemyCastleBuff = 11,
		EnemyMonsterBuff = 12,
	}
}
