/*
 * Gives each hero trial client command a ushort constant equal to its MSGID entry, so the CMD_
 * names and the MSGID ids always stand for the same number.
 */
namespace ETHotfix
{
	/// <summary>
	/// Client command ids of the hero trial; each is its MSGID entry.
	/// </summary>
	public static class HeroTrialOpcode
	{
		/// <summary>
		/// Being const ushort, each MSGID entry must be a compile-time constant from 0 to 65535; a
		/// value outside that range stops the build.
		/// </summary>
		public const ushort CMD_TRIAL_ALTAR = MSGID.TRIAL_ALTAR;
		public const ushort CMD_TRIAL_BUY = MSGID.TRIAL_BUY;
		public const ushort CMD_TRIAL_CAMP = MSGID.TRIAL_CAMP;
		public const ushort CMD_TRIAL_FOOT_BATTLE = MSGID.TRIAL_FOOT_BATTLE;
		public const ushort CMD_TRIAL_GET_HERO = MSGID.TRIAL_GET_HERO;
		public const ushort CMD_TRIAL_NEXT = MSGID.TRIAL_NEXT;
		public const ushort CMD_TRIAL_REVIVE = MSGID.TRIAL_REVIVE;
		public const ushort CMD_TRIAL_SELECT_REMAINS = MSGID.TRIAL_SELECT_REMAINS;
		public const ushort CMD_TRIAL_SHOP_ENTER_EXIT = MSGID.TRIAL_SHOP_ENTER_EXIT;
		public const ushort CMD_TRIAL_START = MSGID.TRIAL_START;
		public const ushort CMD_TRIAL_START_BATTLE = MSGID.TRIAL_START_BATTLE;
		public const ushort CMD_TRIAL_STOREY_REWARD = MSGID.TRIAL_STOREY_REWARD;
		public const ushort CMD_TRIAL_TOWER_START_BATTLE = MSGID.TRIAL_TOWER_START_BATTLE;
		public const ushort CMD_TRIAL_TRY_BATTLE = MSGID.TRIAL_TRY_BATTLE;
	}
}
