/*
 * Holds the numeric message IDs as ushort constants, grouped by value ranges with blank lines and
 * a few section comments between groups. Handler classes return one of these from their MsgID
 * override. CMD_ handlers derive from AInnerCommand and return a DData reply from Handle, while
 * MSG_ handlers derive from AInnerMessage and return only a task from Process. Each shown handler
 * class has the same name as the constant it returns. Because these are const fields, C# copies
 * each value into every assembly that reads it at compile time, so a changed number takes effect
 * only after those assemblies are rebuilt.
 */
namespace ETHotfix {
	/// <summary>
	/// Nothing but constants is declared here, and callers reference them as IMSGID.NAME, as each
	/// handler's MsgID getter does. Values must stay distinct across the whole class, not only
	/// within a group, because two handlers reporting the same MsgID could not be told apart by
	/// that number.
	/// </summary>
	public class IMSGID {
		/// <summary>
		/// IDs 101–107 form the GM command group, and CMD_ and MSG_ names alternate within it.
		/// </summary>
		public const ushort CMD_G2CS_GM_COMMAND = 101;
		public const ushort MSG_CS2G_GM_COMMAND = 102;
		public const ushort CMD_G2G_GM_COMMAND = 103;
		public const ushort CMD_G2AS_GM_COMMAND = 104;
		public const ushort MSG_AS2G_GM_COMMAND = 105;
		public const ushort CMD_G2M_GM_COMMAND = 106;
		public const ushort MSG_M2A_GM_COMMAND = 107;
		/// <summary>
		/// The run from 1001 to 1009 holds the A2M and M2A entries. MSG_A2M_REPORT_STATE (1001) is
		/// handled by the class of the same name, which forwards to ManagerServerSystem.
		/// </summary>
		public const ushort MSG_A2M_REPORT_STATE = 1001;
		public const ushort CMD_M2A_QUERY_STATE = 1002;
		public const ushort MSG_A2M_SERVER_READY = 1003;
		public const ushort MSG_M2A_SERVER_READY = 1004;
		public const ushort CMD_M2A_ADMIN_OPER = 1005;
		public const ushort CMD_A2M_ADMIN_OPER = 1006;
		public const ushort MSG_M2A_ADMIN_OPER = 1007;
		public const ushort CMD_A2M_LOAD_WHITELIST = 1008;
		public const ushort CMD_A2M_LOAD_WORD_FILTER = 1009;
		/// <summary>
		/// CMD_S2S_GET_GAMEPLAY_DATA is the only entry between 1009 and 2001.
		/// </summary>
		public const ushort CMD_S2S_GET_GAMEPLAY_DATA = 1901;
		/// <summary>
		/// The IDs from 2001 to 2005 are contiguous. CMD_G2A_GM_REGISTER (2005) is a different ID
		/// from CMD_G2L_GM_REGISTER (4002), and the GM register handler in this project returns
		/// 4002.
		/// </summary>
		public const ushort CMD_L2A_VERIFY_LOGIN = 2001;
		public const ushort MSG_G2A_REPORT_LOGIN = 2002;
		public const ushort MSG_G2A_REPORT_LOGOUT = 2003;
		public const ushort MSG_G2A_REPORT_CHARGE = 2004;
		public const ushort CMD_G2A_GM_REGISTER = 2005;
		/// <summary>
		/// This run covers 3001–3008, with 3005 not assigned in this class. CMD_P2L_QUERY_ROLE_INFO
		/// (3002) is served by the login server component even though it lies outside the 4000s
		/// run.
		/// </summary>
		public const ushort CMD_P2D_QUERY_LOGIN_HISTORY = 3001;
		public const ushort CMD_P2L_QUERY_ROLE_INFO = 3002;
		public const ushort CMD_P2G_EMALL_CHECK_CHARGE = 3003;
		public const ushort CMD_P2G_EMALL_BUILD_ORDER = 3004;
		public const ushort CMD_P2M_EMAIL_HIVE = 3006;
		public const ushort CMD_P2G_STORE_REFUND = 3007;
		public const ushort CMD_P2G_QUERY_ROLE_INFO = 3008;
		/// <summary>
		/// The run from 4001 to 4015 has no gaps. Handler classes for 4001, 4002, 4007, 4010 and
		/// 4012–4015 forward to LoginServerComponentSystem, while MSG_L2G_SERVER_READY (4009) goes
		/// to ServerStateComponentSystem instead. The next free number after this run is 4016.
		/// </summary>
		public const ushort MSG_G2L_REPORT_STATE = 4001;
		public const ushort CMD_G2L_GM_REGISTER = 4002;
		public const ushort CMD_G2L_BLOCK_USER = 4003;
		public const ushort CMD_G2L_UNBLOCK_USER = 4004;
		public const ushort CMD_G2L_BAN_CHAT = 4005;
		public const ushort CMD_G2L_UNBAN_CHAT = 4006;
		public const ushort CMD_G2L_QUERY_REGISTERED = 4007;
		public const ushort CMD_L2G_QUERY_ROLE_INFO = 4008;
		public const ushort MSG_L2G_SERVER_READY = 4009;
		public const ushort CMD_D2L_QUERY_ROLES = 4010;
		public const ushort CMD_L2G_QUERY_LOGIN_ROLE = 4011;
		public const ushort CMD_G2L_UNBIND_ROLE = 4012;
		public const ushort CMD_G2L_BIND_ROLE = 4013;
		public const ushort CMD_G2L_TRANSFER_ROLE = 4014;
		public const ushort CMD_D2L_LOGIN_USER = 4015;
		/// <summary>
		/// The IDs from 5001 to 5008 are contiguous, and the group mixes CMD_ requests with one
		/// MSG_ entry, MSG_G2C_SERVER_READY at 5004.
		/// </summary>
		public const ushort CMD_G2C_REGISTER_BILL = 5001;
		public const ushort CMD_G2C_QUERY_BILL = 5002;
		public const ushort CMD_P2C_NOTIFY_CHARGED = 5003;
		public const ushort MSG_G2C_SERVER_READY = 5004;
		public const ushort CMD_G2C_APPLY_REBATE = 5005;
		public const ushort CMD_G2C_NOTIFY_CONSUME = 5006;
		public const ushort CMD_G2C_NOTIFY_REFUND = 5007;
		public const ushort CMD_G2C_NOTIFY_REPAY = 5008;
		/// <summary>
		/// IDs 6001–6004 are four CMD_G2D commands. As CMD_ entries, their handlers would derive
		/// from AInnerCommand and return DData, as the CMD_ handlers in this project do.
		/// </summary>
		public const ushort CMD_G2D_SET_NAME = 6001;
		public const ushort CMD_G2D_QUERY_NAME = 6002;
		public const ushort CMD_G2D_EXCHANGE_CODE = 6003;
		public const ushort CMD_G2D_EXCHANGE_CHANNELCODE = 6004;
		/// <summary>
		/// The largest group runs from 7001 to 7043 without gaps. Its prefixes vary (L2G, A2G, C2G,
		/// G2G, CS2G, B2G), so the prefix alone does not tell which numeric group an ID belongs to.
		/// </summary>
		public const ushort CMD_L2G_CREATE_ROLE = 7001;
		public const ushort CMD_L2G_LOGIN_DIST = 7002;
		public const ushort MSG_A2G_REPLACE_LOGIN = 7003;
		public const ushort MSG_A2G_ADDICTION_KICKOUT = 7004;
		public const ushort CMD_C2G_NOTIFY_CHARGED = 7005;
		public const ushort MSG_L2G_BLOCK_USER = 7006;
		public const ushort MSG_L2G_BAN_CHAT = 7007;
		public const ushort MSG_L2G_UNBAN_CHAT = 7008;
		public const ushort MSG_B2G_BATTLE_CHECK = 7009;
		public const ushort CMD_G2G_QUERY_PALYER = 7010;
		public const ushort MSG_G2G_CROSS_CHAT = 7011;
		public const ushort MSG_CS2G_SERVER_READY = 7012;
		public const ushort CMD_CS2G_LOAD_FIGURES = 7013;
		public const ushort MSG_CS2G_LISTEN_FIGURES = 7014;
		public const ushort MSG_CS2G_DIRTY_FIGURES = 7015;
		public const ushort MSG_G2G_PLAYER_PUSH = 7016;
		public const ushort CMD_C2G_REQUEST_REWARD = 7017;
		public const ushort CMD_CS2G_LOAD_LEGION_FIGURES = 7018;
		public const ushort MSG_G2G_ROLE_MESSAGE = 7019;
		public const ushort MSG_G2G_HORN_ROLE = 7020;
		public const ushort MSG_G2G_HORN_SERVER = 7021;
		public const ushort MSG_G2G_LOG_RECORD = 7022;
		public const ushort MSG_G2G_ROLE_NOTICE = 7023;
		public const ushort MSG_G2G_ROLE_CONFIRM = 7024;
		public const ushort MSG_G2G_ROLE_OPTION = 7025;
		public const ushort CMD_G2G_ROLE_TEAM = 7026;
		public const ushort CMD_G2G_ROLE_TEAM_POWER = 7027;
		public const ushort CMD_G2G_ROLE_ATTRIB = 7028;
		public const ushort MSG_CS2G_LEGION_LOG_RECORD = 7029;
		public const ushort MSG_G2G_CROSS_BULLET_CHAT = 7030;
		public const ushort MSG_G2G_CROSS_BULLET_BROADCAST = 7031;
		public const ushort MSG_G2G_CLEAR_LOG_RECORD = 7032;
		public const ushort MSG_G2G_SEND_MAIL = 7033;
		public const ushort CMD_G2G_QUERY_BATTLE_LOG =  7034;
		public const ushort MSG_CS2G_WORLD_LOAD_DATA = 7035;
		public const ushort MSG_CS2G_WORLD_SYNC_DATA = 7036;
		public const ushort CMD_CS2G_RANK_INSERT = 7037;
		public const ushort CMD_CS2G_RANK_BATCH_INSERT = 7038;
		public const ushort CMD_CS2G_RANK_BALANCE = 7039;
		public const ushort CMD_CS2G_RANK_BALANCE_DIST = 7040;
		public const ushort CMD_CS2G_RANK_GET_RAW = 7041;
		public const ushort CMD_CS2G_DIST_OPEN_TIME = 7042;
		public const ushort CMD_CS2G_PUSHNOTIFICATION = 7043;

		/// <summary>
		/// The FRIEND commands take 7101–7106. The two THEME entries after them jump to 7131 and
		/// 7134, leaving the numbers in between unassigned in this class.
		/// </summary>
		public const ushort CMD_G2G_FRIEND_APPLY = 7101;
		public const ushort CMD_G2G_FRIEND_BIND = 7102;
		public const ushort CMD_G2G_FRIEND_UNBIND = 7103;
		public const ushort CMD_G2G_FRIEND_POINT = 7104;
		public const ushort CMD_G2G_FRIEND_DUEL = 7105;
		public const ushort CMD_G2G_FRIEND_CHAT = 7106;
		public const ushort CMD_CS2G_THEME_RANK_BALANCE = 7131;
		public const ushort MSG_CS2G_THEME_BOSS_SYNC=7134;
		/// <summary>
		/// The run from 7201 to 7237 has no gaps. It holds LEGION commands and messages, plus one
		/// ZONELEGIONCUP command at 7234, with the REDPACKET and DAILYSHOP entries at the end.
		/// </summary>
		public const ushort CMD_G2G_LEGION_SEARCH = 7201;
		public const ushort CMD_G2G_LEGION_VIEW = 7202;
		public const ushort CMD_G2G_LEGION_LOAD_REPLICA = 7203;
		public const ushort MSG_G2G_LEGION_SYNC_REPLICA = 7204;
		public const ushort MSG_G2G_LEGION_REMOVE_REPLICA = 7205;
		public const ushort MSG_G2G_LEGION_SYNC_MASTER = 7206;
		public const ushort MSG_G2G_LEGION_REMOVE_APPLICANT = 7207;
		public const ushort CMD_G2G_LEGION_APPLY_JOIN = 7208;
		public const ushort CMD_G2G_LEGION_AGREE_JOIN = 7209;
		public const ushort CMD_G2G_LEGION_REJECT_JOIN = 7210;
		public const ushort CMD_G2G_LEGION_JOIN = 7211;
		public const ushort CMD_G2G_LEGION_QUIT = 7212;
		public const ushort CMD_G2G_LEGION_KICKOUT = 7213;
		public const ushort CMD_G2G_LEGION_RENAME = 7214;
		public const ushort CMD_G2G_LEGION_SET_ICON = 7215;
		public const ushort CMD_G2G_LEGION_SET_POST = 7216;
		public const ushort CMD_G2G_LEGION_TRANSFER = 7217;
		public const ushort CMD_G2G_LEGION_IMPEACH = 7218;
		public const ushort CMD_G2G_LEGION_SET_NOTICE = 7219;
		public const ushort CMD_G2G_LEGION_SEND_SLOGAN = 7220;
		public const ushort CMD_G2G_LEGION_SET_SETTINGS = 7221;
		public const ushort CMD_G2G_LEGION_QUERY_RECORD = 7222;
		public const ushort CMD_G2G_LEGION_DONATE = 7223;
		public const ushort CMD_G2G_LEGION_ACTIVE = 7224;
		public const ushort CMD_G2G_LEGION_BOSS_BALANCE = 7225;
		public const ushort CMD_G2G_LEGION_BOSS_RANKS = 7226;
		public const ushort CMD_G2G_LEGION_ADD_AID = 7227;
		public const ushort CMD_G2G_LEGION_AID_PROGRESS = 7228;
		public const ushort CMD_G2G_LEGION_AID_REWARD = 7229;
		public const ushort CMD_G2G_LEGION_WAR_GET_BOX = 7230;
		public const ushort MSG_G2G_LEGION_BROADCAST = 7231;
		public const ushort MSG_G2G_LEGION_CHAT = 7232;
		public const ushort CMD_G2G_LEGION_SYNC_CHAT = 7233;
		public const ushort CMD_G2G_ZONELEGIONCUP_SET_TEAM_LIST = 7234;
		public const ushort CMD_G2G_LEGION_REDPACKET_SEND = 7235;
		public const ushort CMD_G2G_LEGION_REDPACKET_GET = 7236;
		public const ushort CMD_G2G_LEGION_DAILYSHOP_BARGAIN = 7237;

		/// <summary>
		/// IDs 7301–7308 carry CS2G names and 7321–7326 carry G2CS names. The numbers 7309–7320 are
		/// not assigned here, so each direction keeps its own sub-range.
		/// </summary>
		public const ushort CMD_CS2G_ZONE_LEGIONWAR_MATCH = 7301;
		public const ushort CMD_CS2G_ZONE_LEGIONWAR_MATCH_TEAM = 7302;
		public const ushort CMD_CS2G_ZONE_LEGIONWAR_BALANCE = 7303;
		public const ushort CMD_CS2G_ZONE_LEGIONWAR_WEEK_BALANCE = 7304;
		public const ushort CMD_CS2G_ZONE_LEGIONWAR_BATTLE_BALANCE = 7305;
		public const ushort MSG_CS2G_ZONE_LEGIONWAR_BATTLE_DEFEND = 7306;
		public const ushort MSG_CS2G_ZONE_LEGIONWAR_TEAM_SCORE = 7307;
		public const ushort MSG_CS2G_ZONE_LEGIONWAR_RESET = 7308;
		public const ushort CMD_G2CS_ZONE_LEGIONWAR_GET_BATTLE_LIST_ZONE = 7321;
		public const ushort CMD_G2CS_ZONE_LEGIONWAR_BATTLE_BALANCE = 7322;
		public const ushort CMD_G2CS_ZONE_LEGIONWAR_GET_ENEMY_POINTS = 7323;
		public const ushort CMD_G2CS_ZONE_LEGIONWAR_BATTLE_CHECK = 7324;
		public const ushort MSG_G2CS_ZONE_LEGIONWAR_BATTLE_ERROR = 7325;
		public const ushort MSG_G2CS_ZONE_LEGIONWAR_RESET = 7326;

		/// <summary>
		/// The WILDROAR IDs start at 7400 and skip 7404, 7405, 7408 and 7414. The blank line
		/// separates the join, data, item and reset entries from the exit and date entries.
		/// </summary>
		public const ushort CMD_G2CS_ZONE_WILDROAR_JOIN = 7400;
		public const ushort CMD_G2CS_WILDROAR_GAME_DATA = 7401;
		public const ushort CMD_G2CS_WILDROAR_USE_ITEM = 7402;
		public const ushort CMD_G2CS_WILDROAR_RESET = 7403;
		public const ushort MSG_CS2G_WILDROAR_CLIENT = 7406;

		public const ushort CMD_G2CS_ZONE_WILDROAR_EXIT = 7407;
		public const ushort CMD_CS2G_WILDROAR_JOIN_ALL = 7409;
		public const ushort CMD_CS2G_WILDROAR_INHERIT = 7410;
		public const ushort CMD_G2G_WILDROAR_SET_JOIN_DATE = 7411;
		public const ushort CMD_G2G_WILDROAR_SET_EXIT_DATE = 7412;
		public const ushort MSG_CS2G_WILDROAR_SET_JOIN_DATE = 7413;
		public const ushort MSG_CS2G_WILD_ROAR_ITEM_LOG = 7415;

		/// <summary>
		/// IDs 8001–8002 are the two G2B battle commands.
		/// </summary>
		public const ushort CMD_G2B_BATTLE_CHECK = 8001;
		public const ushort CMD_G2B_BATTLE_TEST = 8002;
		/// <summary>
		/// The run from 9001 to 9027 has no gaps and is mostly G2CS rank and figure IDs.
		/// CMD_CS2G_RANK_QUERY_TOP (9022) differs from CMD_G2CS_RANK_QUERY_TOP (9012) only in the
		/// order of its prefix, so pick between them with care. Many of the G2CS RANK names have
		/// G2AS counterparts at 10006–10025 with different numbers, so each side needs its own
		/// constant.
		/// </summary>
		public const ushort MSG_G2CS_SERVER_READY = 9001;
		public const ushort CMD_G2CS_QUERY_FIGURES = 9002;
		public const ushort MSG_G2CS_SYNC_FIGURES = 9003;
		public const ushort CMD_G2CS_RANK_INSERT = 9004;
		public const ushort CMD_G2CS_RANK_DELETE = 9005;
		public const ushort CMD_G2CS_RANK_DROP = 9006;
		public const ushort CMD_G2CS_RANK_COUNT = 9007;
		public const ushort CMD_G2CS_RANK_QUERY = 9008;
		public const ushort CMD_G2CS_RANK_QUERY_INDEX = 9009;
		public const ushort CMD_G2CS_RANK_QUERY_RANGE = 9010;
		public const ushort CMD_G2CS_RANK_QUERY_RANGE_BY_SCORE = 9011;
		public const ushort CMD_G2CS_RANK_QUERY_TOP = 9012;
		public const ushort CMD_G2CS_RANK_QUERY_BOARD = 9013;
		public const ushort CMD_G2CS_RANK_QUERY_TOP1_BATCH = 9014;
		public const ushort MSG_G2CS_SYNC_LEGION_FIGURES = 9015;
		public const ushort CMD_G2CS_RANK_INCREMENT = 9016;
		public const ushort MSG_G2CS_THEME_RANK_BALANCE = 9017;
		public const ushort CMD_G2CS_RANK_INSERT_BATCH = 9018;
		public const ushort CMD_G2CS_RANK_INSERT_BATCH2 = 9019;
		public const ushort MSG_G2CS_UPDATE_PVP_POWER = 9020;
		public const ushort MSG_G2CS_WORLD_LOAD_DATA = 9021;
		public const ushort CMD_CS2G_RANK_QUERY_TOP = 9022;
		public const ushort CMD_G2CS_RANK_TRUNCATE = 9023;
		public const ushort CMD_G2CS_RANK_INSERT_RAW = 9024;
		public const ushort CMD_G2CS_RANK_GET_RAW = 9025;
		public const ushort CMD_G2CS_RANK_QUERY_AROUND = 9026;
		public const ushort MSG_G2CS_SYNC_OPEN_TIME = 9027;

		/// <summary>
		/// IDs 9201–9204 are the ZONEDAN entries and 9211–9222 the ZONECUP entries. Many ZONECUP
		/// names recur as ZONELEGIONCUP from 13701 onward, each with its own number.
		/// </summary>
		public const ushort CMD_G2CS_ZONEDAN_JOIN = 9201;
		public const ushort CMD_G2CS_ZONEDAN_MATE = 9202;
		public const ushort MSG_G2CS_ZONEDAN_REMOVE_BATTLE = 9203;
		public const ushort CMD_G2CS_ZONEDAN_BATTLE_OVER = 9204;
		public const ushort MSG_G2CS_ZONECUP_SYNC_REMOTE = 9211;
		public const ushort MSG_CS2G_ZONECUP_SYNC_REMOTE = 9212;
		public const ushort CMD_G2CS_ZONECUP_VOTE = 9213;
		public const ushort CMD_G2CS_ZONECUP_VOTE_LIST = 9214;
		public const ushort CMD_G2CS_ZONECUP_VOTE_MATCH = 9215;
		public const ushort CMD_CS2G_ZONECUP_VOTE = 9216;
		public const ushort CMD_G2CS_ZONECUP_LOAD_GROUPS = 9217;
		public const ushort CMD_G2CS_ZONECUP_LOAD_MATCH = 9218;
		public const ushort CMD_G2CS_ZONECUP_MY_MATCH = 9219;
		public const ushort CMD_G2CS_ZONECUP_UPDATE_TEAM = 9220;
		public const ushort MSG_CS2G_ZONECUP_RESET = 9221;
		public const ushort CMD_G2CS_ZONECUP_DAN_RANK = 9222;

		/// <summary>
		/// These are GODREGION entries. Only a constant's value counts, not its place in the class,
		/// so search the whole class for a number before assigning it.
		/// </summary>
		public const ushort CMD_G2CS_GODREGION_GET_TOP3 = 9231;
		public const ushort CMD_G2CS_GODREGION_GET_ALL =9232;
		public const ushort CMD_G2CS_GODREGION_CHECK_BATTLE = 9233;
		public const ushort MSG_G2CS_GODREGION_REMOVE_BATTLE = 9234;
		public const ushort CMD_G2CS_GODREGION_BATTLE_OVER = 9235;
		public const ushort CMD_G2CS_GODREGION_SYNC_DATA = 9236;
		public const ushort CMD_G2CS_GODREGION_HOST_DATA = 9237;
		public const ushort CMD_G2CS_GODREGION_HOST_ALL_DATA = 9238;
		public const ushort CMD_G2CS_GODREGION_TO_GUARD = 9329;

		/// <summary>
		/// More GODREGION entries follow, from 9240 to 9252, ending with two MSG_CS2G entries at
		/// 9251 and 9252.
		/// </summary>
		public const ushort CMD_G2CS_GODREGION_HOST_REQUEST = 9240;
		public const ushort CMD_G2CS_GODREGION_REQUEST_GRAYER = 9241;
		public const ushort CMD_G2CS_GODREGION_REQUEST_GRAYER_ARGEE = 9242;
		public const ushort CMD_G2CS_GODREGION_REQUEST_GRAYER_REFUES = 9243;
		public const ushort CMD_G2CS_GODREGION_REQUEST_GRAYER_ARGEE_REFUES_ALL = 9244;
		public const ushort CMD_G2CS_GODREGION_HOST_REQUEST_SETING = 9245;
		public const ushort CMD_G2CS_GODREGION_OVER_BLESSING = 9246;
		public const ushort CMD_G2CS_GODREGION_GET_SHOW_DATA = 9247;
		public const ushort CMD_G2CS_GODREGION_REQUEST_GRAYER_CANCEL = 9248;
		public const ushort CMD_G2CS_GODREGION_SHOW_HOST_REWARD = 9249;
		public const ushort CMD_G2CS_GODREGION_GET_HOST_REWARD = 9250;
		public const ushort MSG_CS2G_GODREGION_REFRESH_HOST = 9251;
		public const ushort MSG_CS2G_GODREGION_REQUEST = 9252;
		/// <summary>
		/// The run from 10001 to 10026 has no gaps and holds the AS2AS, AS2G and G2AS figure and
		/// rank IDs.
		/// </summary>
		public const ushort CMD_AS2AS_LOAD_FIGURES = 10001;
		public const ushort MSG_AS2AS_FIGURES_DIRTY = 10002;
		public const ushort CMD_AS2G_LOAD_FIGURES = 10003;
		public const ushort CMD_G2AS_QUERY_FIGURES = 10004;
		public const ushort MSG_G2AS_SYNC_FIGURES = 10005;
		public const ushort CMD_G2AS_RANK_INSERT = 10006;
		public const ushort CMD_G2AS_RANK_INSERT_BATCH = 10007;
		public const ushort CMD_G2AS_RANK_INSERT_BATCH2 = 10008;
		public const ushort CMD_G2AS_RANK_INCREMENT = 10009;
		public const ushort CMD_G2AS_RANK_DELETE = 10010;
		public const ushort CMD_G2AS_RANK_DROP = 10011;
		public const ushort CMD_G2AS_RANK_COUNT = 10012;
		public const ushort CMD_G2AS_RANK_QUERY = 10013;
		public const ushort CMD_G2AS_RANK_QUERY_INDEX = 10014;
		public const ushort CMD_G2AS_RANK_QUERY_RANGE = 10015;
		public const ushort CMD_G2AS_RANK_QUERY_RANGE_BY_SCORE = 10016;
		public const ushort CMD_G2AS_RANK_QUERY_TOP = 10017;
		public const ushort CMD_AS2G_RANK_BALANCE = 10018;
		public const ushort CMD_AS2G_RANK_BALANCE_DIST = 10019;
		public const ushort CMD_AS2G_RANK_INSERT = 10020;
		public const ushort CMD_AS2G_RANK_BATCH_INSERT = 10021;
		public const ushort CMD_G2AS_RANK_TRUNCATE = 10022;
		public const ushort CMD_G2AS_RANK_INSERT_RAW = 10023;
		public const ushort CMD_G2AS_RANK_GET_RAW = 10024;
		public const ushort CMD_G2AS_RANK_QUERY_AROUND = 10025;
		public const ushort CMD_AS2G_PUSHNOTIFACTION = 10026;

		// Part1 跨服竞技场
		public const ushort G2AS_AREA_TRAIN_JOIN = 10101;
		/// <summary>
		/// The 10101–10116 run, which begins just above, carries no CMD_ or MSG_ prefix. Its names
		/// alone therefore don't tell whether a handler would return DData.
		/// </summary>
		public const ushort G2AS_AREA_TRAIN_VIEW_ROOM = 10102;
		public const ushort G2AS_AREA_TRAIN_START_SENIOR = 10103;
		public const ushort G2AS_AREA_TRAIN_START_NORMAL = 10104;
		public const ushort G2AS_AREA_TRAIN_STOP = 10105;
		public const ushort G2AS_AREA_TRAIN_VIEW_PLAYER = 10106;
		public const ushort G2AS_AREA_TRAIN_LOAD_OPPONENT = 10107;
		public const ushort G2AS_AREA_TRAIN_START_BATTLE = 10108;
		public const ushort G2AS_AREA_TRAIN_BATTLE_OVER = 10109;
		public const ushort G2AS_AREA_TRAIN_REMOVE_BATTLE = 10110;
		public const ushort G2AS_AREA_TRAIN_VIEW_CAMPS = 10111;
		public const ushort G2AS_AREA_TRAIN_TRANSFER_CAMP = 10112;
		public const ushort G2AS_AREA_TRAIN_FIND_EMPTY = 10113;
		public const ushort G2AS_AREA_TRAIN_FIND_ENEMY = 10114;
		public const ushort G2AS_AREA_TRAIN_FIND_SNATCH = 10115;
		public const ushort G2AS_AREA_TRAIN_ATK_ROBOT = 10116;
		//Part2 跨服启示
		public const ushort G2AS_AREA_GODFALL_JOIN = 10201;
		
		/// <summary>
		/// The LUCKY_CODE commands take 10301–10303 and return to the CMD_ prefix. The 10201 entry
		/// above is the only one in its hundred.
		/// </summary>
		public const ushort CMD_G2AS_AREA_LUCKY_CODE_EXCHANGE = 10301;
		public const ushort CMD_G2AS_AREA_LUCKY_CODE_DISPLAY = 10302;
		public const ushort CMD_G2AS_AREA_LUCKY_CODE_BOARD = 10303;

        //跨服集结战
        public const ushort CMD_G2CS_THEME_RALLYMATCH_ROLES = 12001;
        /// <summary>
        /// The 12000s are split in tens: 12001–12005 here, then 12010–12011 and 12020–12023 below,
        /// each under its own section comment.
        /// </summary>
        public const ushort CMD_G2CS_THEME_RALLYMATCH_ROLE=12002;
        public const ushort CMD_G2CS_THEME_RALLYMATCH_REPLACE=12003;
        public const ushort CMD_G2CS_THEME_RALLYMATCH_RANK=12004;
        public const ushort CMD_G2CS_THEME_RALLYMATCH_MODEL=12005;

        //跨服世界BOSS
        public const ushort MSG_G2CS_THEME_BOSS_SYNC_REMOTE=12010;
        public const ushort CMD_G2CS_THEME_BOSS_SYNC_DAMAGE=12011;

        //虚空碾压
        public const ushort CMD_G2CS_THEME_VOIDCLASH_SCORE = 12020;
		public const ushort CMD_G2CS_THEME_VOIDCLASH_QUERY_RANK = 12021;
		public const ushort CMD_G2CS_THEME_VOIDCLASH_QUERY_SCORE = 12022;
		public const ushort CMD_G2CS_THEME_VOIDCLASH_SETOLD = 12023;

		
		/// <summary>
		/// This group covers 13701–13714 and 13716, with 13715 unassigned. It reuses many ZONECUP
		/// names from 9211–9222 under ZONELEGIONCUP and adds LAST_CHAMPION, GET_TEAM_LIST,
		/// SEASON_BALANCE and GET_TEAM entries.
		/// </summary>
		public const ushort MSG_G2CS_ZONELEGIONCUP_SYNC_REMOTE = 13701;
        public const ushort MSG_CS2G_ZONELEGIONCUP_SYNC_REMOTE = 13702;
        public const ushort CMD_G2CS_ZONELEGIONCUP_VOTE = 13703;
        public const ushort CMD_G2CS_ZONELEGIONCUP_VOTE_LIST = 13704;
        public const ushort CMD_G2CS_ZONELEGIONCUP_VOTE_MATCH = 13705;
        public const ushort CMD_CS2G_ZONELEGIONCUP_VOTE = 13706;
        public const ushort CMD_G2CS_ZONELEGIONCUP_LOAD_GROUPS = 13707;
        public const ushort CMD_G2CS_ZONELEGIONCUP_LOAD_MATCH = 13708;
        public const ushort CMD_G2CS_ZONELEGIONCUP_MY_MATCH = 13709;
        public const ushort CMD_G2CS_ZONELEGIONCUP_UPDATE_TEAM = 13710;
        public const ushort MSG_CS2G_ZONELEGIONCUP_RESET = 13711;
        public const ushort CMD_G2CS_ZONELEGIONCUP_LAST_CHAMPION = 13712;
        public const ushort CMD_CS2G_ZONELEGIONCUP_GET_TEAM_LIST = 13713;
        public const ushort CMD_CS2G_ZONELEGIONCUP_SEASON_BALANCE = 13714;
        public const ushort CMD_G2CS_ZONELEGIONCUP_GET_TEAM=13716;
		// 3v3联赛
		public const ushort CMD_CS2G_ZONE_DICEMAP_MATCH_DATA = 16001;
		/// <summary>
		/// IDs 16001–16005 mix one CS2G command with G2CS commands and G2CS messages.
		/// </summary>
		public const ushort MSG_G2CS_ZONE_DICEMAP_UPDATE_PLAYER = 16002;
		public const ushort CMD_G2CS_ZONE_DICEMAP_GET_MATCH = 16003;
		public const ushort CMD_G2CS_ZONE_DICEMAP_SELECT_MATCH = 16004;
		public const ushort MSG_G2CS_ZONE_DICEMAP_FINISH_MATCH = 16005;

		// 区服红包
		public const ushort MSG_CS2G_ZONE_RED_PACKET_SYNC = 17001;
		/// <summary>
		/// IDs 17001–17005 are followed by the lone 17103. That is the highest ID declared, well
		/// under the ushort ceiling of 65535, and any value above the ceiling would fail to compile
		/// as a ushort constant.
		/// </summary>
		public const ushort MSG_G2CS_ZONE_RED_PACKET_SEND = 17002;
		public const ushort CMD_G2CS_ZONE_RED_PACKET_REWARD = 17003;
		public const ushort CMD_G2CS_ZONE_RED_PACKET_GET_LIST = 17004;
		public const ushort MSG_CS2G_ZONE_RED_PACKET_REMOVE = 17005;

		// 区服每日boss
		public const ushort MSG_G2CS_ZONE_DAILYBOSS_ADD_DAMAGE = 17103;
	}
}
