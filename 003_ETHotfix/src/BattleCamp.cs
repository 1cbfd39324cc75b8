/*
 * Three camps numbered from 0; the default value is Player.
 */
namespace ETHotfix
{
	public enum BattleCamp
	{
		Player = 0,
		Enemy = 1,
		Other = 2,
	}
}
