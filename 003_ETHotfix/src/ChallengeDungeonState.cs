/*
 * Five dungeon states from 0; a default value reads as Lock.
 */
namespace ETHotfix
{
	public enum ChallengeDungeonState
	{
		Lock = 0,
		Single = 1,
		Multi = 2,
		Repeat = 3,
		Complete = 4,
	}
}
