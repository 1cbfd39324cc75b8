/*
 * Duel settings from 0; a default value reads as All.
 */
namespace ETHotfix
{
	public enum DuelStateType
	{
		All = 0,
		Off = 1,
		Friend = 2,
		FriendAndLegion = 3,
	}
}
