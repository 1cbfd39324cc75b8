/*
 * Gives the area train's server commands short names. Each constant is the ushort value of the
 * matching IMSGID entry, so callers write AreaTrainOpcode.Join instead of the longer IMSGID name.
 * Because these are const, their values are copied into calling code at compile time, so that code
 * must be rebuilt when an IMSGID value changes.
 */
namespace ETHotfix
{
	/// <summary>
	/// Area server command ids of the area train; each is its IMSGID G2AS_AREA_TRAIN entry.
	/// </summary>
	public static class AreaTrainOpcode
	{
		public const ushort Join = IMSGID.G2AS_AREA_TRAIN_JOIN;
		public const ushort ViewRoom = IMSGID.G2AS_AREA_TRAIN_VIEW_ROOM;
		public const ushort StartSenior = IMSGID.G2AS_AREA_TRAIN_START_SENIOR;
		public const ushort StartNormal = IMSGID.G2AS_AREA_TRAIN_START_NORMAL;
		public const ushort Stop = IMSGID.G2AS_AREA_TRAIN_STOP;
		public const ushort ViewPlayer = IMSGID.G2AS_AREA_TRAIN_VIEW_PLAYER;
		public const ushort LoadOpponent = IMSGID.G2AS_AREA_TRAIN_LOAD_OPPONENT;
		public const ushort StartBattle = IMSGID.G2AS_AREA_TRAIN_START_BATTLE;
		public const ushort BattleOver = IMSGID.G2AS_AREA_TRAIN_BATTLE_OVER;
		public const ushort RemoveBattle = IMSGID.G2AS_AREA_TRAIN_REMOVE_BATTLE;
		public const ushort ViewCamps = IMSGID.G2AS_AREA_TRAIN_VIEW_CAMPS;
		public const ushort TransferCamp = IMSGID.G2AS_AREA_TRAIN_TRANSFER_CAMP;
		public const ushort FindEmpty = IMSGID.G2AS_AREA_TRAIN_FIND_EMPTY;
		public const ushort FindEnemy = IMSGID.G2AS_AREA_TRAIN_FIND_ENEMY;
		public const ushort FindSnatch = IMSGID.G2AS_AREA_TRAIN_FIND_SNATCH;
		public const ushort AtkRobot = IMSGID.G2AS_AREA_TRAIN_ATK_ROBOT;
	}
}
