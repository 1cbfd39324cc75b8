/*
 * Collects as ushort constants the inner command ids for replacing an account login, kicking a
 * player, relaying GM commands between servers, loading the whitelist and the battle check, each
 * taken straight from IMSGID.
 */
namespace ETHotfix
{
	/// <summary>
	/// Inner command ids of login, kick and GM commands; each is its IMSGID entry.
	/// </summary>
	public static class InnerOpcode
	{
		/// <summary>
		/// Each initializer must be a constant that fits a ushort, so an IMSGID entry outside 0 to
		/// 65535 stops the build rather than wrapping.
		/// </summary>
		public const ushort G2M_AccountLogin = IMSGID.MSG_A2G_REPLACE_LOGIN;
		public const ushort G2M_KickPlayer = IMSGID.MSG_A2G_ADDICTION_KICKOUT;
		public const ushort G2CS_GM_COMMAND = IMSGID.CMD_G2CS_GM_COMMAND;
		public const ushort G2G_GM_COMMAND = IMSGID.CMD_G2G_GM_COMMAND;
		public const ushort CS2G_GM_COMMAND = IMSGID.MSG_CS2G_GM_COMMAND;
		public const ushort G2M_GM_COMMAND = IMSGID.CMD_G2M_GM_COMMAND;
		public const ushort M2A_GM_COMMAND = IMSGID.MSG_M2A_GM_COMMAND;
		public const ushort G2AS_GM_COMMAND = IMSGID.CMD_G2AS_GM_COMMAND;
		public const ushort GS2G_GM_COMMAND = IMSGID.MSG_AS2G_GM_COMMAND;
		public const ushort CMD_A2M_LOAD_WHITELIST = IMSGID.CMD_A2M_LOAD_WHITELIST;
		public const ushort C2B_StartBattle = IMSGID.CMD_G2B_BATTLE_CHECK;
	}
}
