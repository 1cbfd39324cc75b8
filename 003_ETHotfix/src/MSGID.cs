/*
 * Assigns fixed ushort codes to message identifiers and turns a code back into a readable name for
 * display or logging. The constants fall into two families: the request codes, from CMD_GM_COMMAND
 * through CMD_AREA_LUCKY_CODE_BOARD, and the MSG_-prefixed codes from MSG_GM_COMMAND onward. Some
 * values appear in both families, so each family has its own name table. GetCMD reads s_Cmd2Names
 * and GetMSG reads s_Msg2Names. Each returns the stored name when the code has an entry, and the
 * code's decimal digits when it does not, so a lookup never throws for an unknown code.
 */
using System.Collections.Generic;

using NLog;
using Microsoft.CodeAnalysis;


namespace ETHotfix
{
    /// <summary>
    /// Holds only static members: the const codes, two static dictionaries and two static lookup
    /// methods. Callers use the type name directly and never need an instance. Because every code
    /// is a const, each one is a compile-time constant. C# copies its value into each assembly that
    /// reads it. If you change a number here, rebuild every assembly that references it, or the old
    /// number stays in use there. Being const also lets the codes serve as case labels in a switch
    /// over a ushort.
    /// </summary>
    public class MSGID
    {
        /// <summary>
        /// At 100, this is the smallest request code. It sits well below the next one, BUY_GOLD at
        /// 1002. The MSG_ family has its own command code, MSG_GM_COMMAND, at 500, so the two
        /// families do not share a number here. All values in this class fit easily in a ushort,
        /// whose range is 0 to 65535; the highest value declared is 9903.
        /// </summary>
        public const ushort CMD_GM_COMMAND = 100; 
        /// <summary>
        /// This block runs from 1002 to 1031 with gaps: 1002, 1004, 1006, 1008, then 1009 to 1010,
        /// 1016 to 1018, and 1021 to 1031. Three of these values also appear in the MSG_ family
        /// further down. BUY_GOLD and MSG_LEGION_SYNC_DATA are both 1002, UNLOCK and
        /// MSG_LEGION_QUIT are both 1004, and TUTORIAL_DONE and MSG_LEGION_WILDROAD_UPDATE are both
        /// 1006. A single switch that lists both names of such a pair as case labels does not
        /// compile, because C# rejects duplicate case values.
        /// </summary>
        public const ushort BUY_GOLD = 1002;
        public const ushort UNLOCK = 1004;
        public const ushort TUTORIAL_DONE = 1006;
        public const ushort NAME_CHANGE = 1008;
        public const ushort USE_GIFTCODE = 1009;
        public const ushort USE_CHANNELGIFTCODE = 1010;
        public const ushort DAILY_REDDOT = 1016;
        public const ushort SETFIGHTAUTO = 1017;
        public const ushort SETFIGHTSPEED = 1018;
        public const ushort SEVEN_LOGIN = 1021;
        public const ushort REFRESH_ADDRESS = 1022;
        public const ushort LEVEL_BONUS = 1023;
        public const ushort ENTER_CHAPTER = 1024;
        public const ushort QUESTION_BONUS = 1025;
        public const ushort TUTORIAL_DEAL = 1027;
        /// <summary>
        /// The CMD_ACCOUNT_ codes take 1028, 1029 and 1030 in a row, and CMD_UPLOAD_FIREBASETOKEN
        /// ends the block at 1031. The next declared request code jumps to 1201, so the values from
        /// 1032 to 1200 are not used by any request constant here.
        /// </summary>
        public const ushort CMD_ACCOUNT_TRANSFER = 1028;
        public const ushort CMD_ACCOUNT_BIND = 1029;
        public const ushort CMD_ACCOUNT_UNBINDTRANSFER = 1030;
        public const ushort CMD_UPLOAD_FIREBASETOKEN = 1031;
        /// <summary>
        /// This block runs from 1201 to 1226 without a gap. PLAYER_QUERY_INFO, at 1201, has the
        /// same value as MSG_PUSH_RED_PACKET_ENTER. GetCMD(1201) and GetMSG(1201) therefore consult
        /// different tables and can return different names for the same number.
        /// </summary>
        public const ushort PLAYER_QUERY_INFO = 1201; 
        public const ushort LOAD_LOG_RECORD = 1202;
        public const ushort SET_RECORD = 1203;
        public const ushort SET_DAILY_RECORD = 1204;
        public const ushort CHAT_SEND = 1205;
        public const ushort CHAT_REPORT = 1206;
        public const ushort REPORT_TA_LOG = 1207;
        public const ushort LOAD_BATTLE_RECORD = 1208;
        public const ushort QUERY_BATTLE_RECORD = 1209;
        public const ushort GET_RANDOM_NAME = 1210;
        public const ushort QUERY_HANGBATTLE_RECORD = 1211;
        public const ushort FIGURE_CHANGE = 1212;
        public const ushort FIGURE_NEWFLAG = 1213;
        public const ushort ACTIVE_APPELLATION = 1214;
        public const ushort RECOVERY_APPELLATION = 1215;
        public const ushort REMOVE_APPELLATION = 1216;
        public const ushort CMD_HERO_BLESS = 1217;
        public const ushort CMD_CHAPTER_ACHIEVE = 1218;
        public const ushort RECOVERY_HEAD = 1219;
        public const ushort CMD_CHAT_SHARE_DRAW = 1220;
        public const ushort PLAYER_QUERY_QQGROUP = 1221;
        public const ushort CMD_BULLET_CHAT_ENTER_ROOM = 1222;
        public const ushort CMD_BULLET_CHAT_LEAVE_ROOM = 1223;
        public const ushort CMD_BULLET_CHAT_SEND = 1224;
        public const ushort CMD_VIPCARD_CHAT_HEAD = 1225;
        public const ushort CMD_SET_PUSHNOTIFICATION = 1226;
        /// <summary>
        /// The CHARGE_ codes take 1401 to 1407 in a row. The values then skip to 1411, where a run
        /// of CMD_YUMMY_ and CMD_THEME_ codes begins.
        /// </summary>
        public const ushort CHARGE_BUILD_ORDER = 1401; 
        public const ushort CHARGE_BY_VOUCHER = 1402;
        public const ushort CHARGE_QUERY_ORDERS = 1403;
        public const ushort CHARGE_FINISH_ORDER = 1404;
        public const ushort CHARGE_FAKE_NOTIFY = 1405;
        public const ushort CHARGE_HIVE_VERIFY = 1406;
        public const ushort CHARGE_HIVE_RESTORE = 1407;
        /// <summary>
        /// From 1411 the numbering is grouped by tens. It runs 1411 to 1417, then 1421 to 1424,
        /// then 1431 to 1435, then continuously from 1450 to 1500. CMD_YUMMY_FLAPPY_AUTO, at 1417,
        /// closes the first run even though it is declared after the two CMD_THEME_ draw codes.
        /// </summary>
        public const ushort CMD_YUMMY_DRAW = 1411;
        public const ushort CMD_YUMMY_FLAPPY_START = 1412;
        public const ushort CMD_YUMMY_FLAPPY_BALANCE = 1413;
        public const ushort CMD_YUMMY_FLAPPY_BUY = 1414;
        public const ushort CMD_THEME_SHAPE_DRAW = 1415;
        public const ushort CMD_THEME_THRONE_DRAW = 1416;
        public const ushort CMD_YUMMY_FLAPPY_AUTO = 1417;
        public const ushort CMD_THEME_TOHNOTOWER_BATTLE = 1421;
        public const ushort CMD_THEME_TOHNOTOWER_BATTLE_OVER = 1422;
        public const ushort CMD_THEME_TOHNOTOWER_BATTLE_JUPM = 1423;
        public const ushort CMD_THEME_TOHNOTOWER_WIPE = 1424;
        public const ushort CMD_THEME_BOSS_BATTLE = 1431;
        public const ushort CMD_THEME_BOSS_SWEEP = 1432;
        public const ushort CMD_THEME_BOSS_RECEIVE = 1433;
        public const ushort CMD_THEME_BOSS_SYNC = 1434;
        public const ushort CMD_THEME_HERO_GRADE_FAVOR = 1435;
        /// <summary>
        /// From CMD_THEME_BONUS_FREE at 1450 to CMD_THEME_SET_FAVOR_PASS at 1500, every number in
        /// between is used exactly once, across the THEME, CARNIVAL, RALLY and YUMMY_SYNTHESIS
        /// names. A new code in this range cannot take any value from 1450 to 1500 without
        /// colliding.
        /// </summary>
        public const ushort CMD_THEME_BONUS_FREE = 1450;
        public const ushort CMD_THEME_BUY = 1451;
        public const ushort CMD_THEME_BONUS = 1452;
        public const ushort CMD_THEME_TASK = 1453;
        public const ushort CMD_THEME_SHOP = 1454;
        public const ushort CMD_THEME_SET_NEW = 1455;
        public const ushort CMD_THEME_RUSH_USE = 1456;
        public const ushort CMD_THEME_HERO_DRAW = 1457;
        public const ushort CMD_THEME_HERO_BATTLE = 1458;
        public const ushort CMD_THEME_HERO_BALANCE = 1459;
        public const ushort CMD_THEME_HERO_QUICK_BATTLE = 1460;
        public const ushort CMD_THEME_RANK_THUMB = 1461;
        public const ushort CMD_THEME_WISH_DRAW = 1462;
        public const ushort CMD_THEME_WISH_DRAW_SET = 1463;
        public const ushort CMD_THEME_BUY_SCORE = 1464;
        public const ushort CMD_THEME_ASSIGN_SET = 1465;
        public const ushort CMD_THEME_ASSIGN_GET = 1466;
        public const ushort CMD_CARNIVAL_DRAW = 1467;
        public const ushort CMD_CARNIVAL_CARD_START = 1468;
        public const ushort CMD_CARNIVAL_CARD_VERIFY = 1469;
        public const ushort CMD_CARNIVAL_CARD_BALANCE = 1470;
        public const ushort CMD_CARNIVAL_DUNGEON_BATTLE = 1471;
        public const ushort CMD_CARNIVAL_DUNGEON_BALANCE = 1472;
        public const ushort CMD_CARNIVAL_CARD_BUY_TIMES = 1473;
        public const ushort CMD_THEME_WISH_TIMES_REWARD = 1474;
        public const ushort CMD_THEME_DISPLAY_REWARD = 1475;
        public const ushort CMD_THEME_DISPLAY_BATTLE = 1476;
        public const ushort CMD_THEME_DISPLAY_BALANCE = 1477;
        public const ushort CMD_RALLY_PUZZLE = 1478;
        public const ushort CMD_RALLY_DRAW_SET_FAVOR = 1479;
        public const ushort CMD_RALLY_DRAW = 1480;
        public const ushort CMD_RALLY_RUSH_BET = 1481;
        public const ushort CMD_RALLY_RUSH_SEED = 1482;
        public const ushort CMD_RALLY_BUY_PUZZLE = 1483;
        public const ushort CMD_RALLY_RUSH_EASY = 1484;
        public const ushort CMD_RALLY_MATCH_ROLES = 1485;
        public const ushort CMD_RALLY_MATCH_WEAK = 1486;
        public const ushort CMD_RALLY_MATCH_OPPONENT = 1487;
        public const ushort CMD_RALLY_MATCH_CHALLENGE = 1488;
        public const ushort CMD_RALLY_MATCH_STARBOX = 1489;
        public const ushort CMD_RALLY_MATCH_SELFRANK = 1490;
        public const ushort CMD_RALLY_MATCH_MODEL = 1491;
        public const ushort CMD_CARNIVAL_DUNGEON_JUMP = 1492;
        public const ushort CMD_THEME_HERO_JUMP = 1493;
        public const ushort CMD_THEME_PERSENT_SELECT = 1494;
        public const ushort CMD_THEME_PERSENT_DRAW = 1495;
        public const ushort CMD_YUMMY_SYNTHESIS_BUY = 1496;
        public const ushort CMD_YUMMY_SYNTHESIS_START = 1497;
        public const ushort CMD_YUMMY_SYNTHESIS_BALANCE = 1498;
        public const ushort CMD_YUMMY_SYNTHESIS_STAR_REWARD = 1499;
        /// <summary>
        /// At 1500, this code sits directly below ACTIVITY_BUY at 1501. ACTIVITY_BUY is declared
        /// much further down, after the 1800 and 1900 blocks, so values that are numerically
        /// adjacent here can be far apart in the file.
        /// </summary>
        public const ushort CMD_THEME_SET_FAVOR_PASS = 1500;
        /// <summary>
        /// The CMD_MARKET_, CMD_VALENTINE_ and related codes run from 1901 to 1910 without a gap.
        /// After CMD_REDPACKETRAIN_REWARD the numbering skips to 1930 for the CMD_HALLOWEEN_ block.
        /// </summary>
        public const ushort CMD_MARKET_DRAW = 1901;
        public const ushort CMD_MARKET_CHANGETOKEN = 1902;
        public const ushort CMD_MARKET_EXCHANGE = 1903;
        public const ushort CMD_MARKET_STARDRAW = 1904;
        public const ushort CMD_VALENTINE_QUESTION_START = 1905;
        public const ushort CMD_VALENTINE_QUESTION_VERIFY = 1906;
        public const ushort CMD_VALENTINE_QUESTION_BALANCE = 1907;
        public const ushort CMD_VALENTINE_QUESTION_BUY_TIMES = 1908;
        public const ushort CMD_CUSTOMGIFT_SET = 1909;
        public const ushort CMD_REDPACKETRAIN_REWARD = 1910;
        /// <summary>
        /// This run covers 1930 to 1940. The CMD_HALLOWEEN_ codes take 1930 to 1936 and the
        /// CMD_THEME_BOSS_RELAY_ codes continue at 1937 to 1940. The four relay codes are separate
        /// from the earlier CMD_THEME_BOSS_ codes, which are at 1431 to 1434.
        /// </summary>
        public const ushort CMD_HALLOWEEN_DIVINATION = 1930;
        public const ushort CMD_HALLOWEEN_DRAW = 1931;
        public const ushort CMD_HALLOWEEN_DRAW_RANK = 1932;
        public const ushort CMD_HALLOWEEN_BUBBLE_STAR_REWARD = 1933;
        public const ushort CMD_HALLOWEEN_BUBBLE_BUY = 1934;
        public const ushort CMD_HALLOWEEN_BUBBLE_BALANCE = 1935;
        public const ushort CMD_HALLOWEEN_BUBBLE_START = 1936;
        public const ushort CMD_THEME_BOSS_RELAY_BUY = 1937;
        public const ushort CMD_THEME_BOSS_RELAY_START = 1938;
        public const ushort CMD_THEME_BOSS_RELAY_JUMP = 1939;
        public const ushort CMD_THEME_BOSS_RELAY_BALANCE = 1940;
        /// <summary>
        /// Declaration order here is not numeric order. This block starts at 1800 even though it
        /// follows 1940, and it runs without a gap to CMD_SPRING_EXCHANGE_BUY at 1809. To see
        /// whether a value is free, search the whole class for it; the neighbouring lines do not
        /// tell you.
        /// </summary>
        public const ushort CMD_JUMPMAPGAME_STAR_REWARD = 1800;
        public const ushort CMD_JUMPMAPGAME_BUY = 1801;
        public const ushort CMD_JUMPMAPGAME_BALANCE = 1802;
        public const ushort CMD_JUMPMAPGAME_START = 1803;
        public const ushort CMD_NEWSPRINGSIGN_DAILY = 1804;
        public const ushort CMD_NEWSPRINGSIGN_STEP = 1805;
        public const ushort CMD_SPRING_EXCHANGE = 1806;
        public const ushort CMD_JUMPMAPGAME_REVIVE = 1807;
        public const ushort CMD_JUMPMAPGAME_AUTO = 1808;
        public const ushort CMD_SPRING_EXCHANGE_BUY = 1809;
        /// <summary>
        /// The ACTIVITY_ and related codes run from 1501 to 1519, skipping only 1510.
        /// CMD_YUMMY_SYNTHESIS_AUTO takes 1519 here, apart from the other CMD_YUMMY_SYNTHESIS_
        /// codes at 1496 to 1499.
        /// </summary>
        public const ushort ACTIVITY_BUY = 1501; 
        public const ushort ACTIVITY_BONUS = 1502;
        public const ushort ACTIVITY_BUY_SCORE = 1503;
        public const ushort ACTIVITY_VIEW_ADS = 1504;
        public const ushort ACTIVITY_DAILY_SIGN = 1505;
        public const ushort ACTIVITY_TASK = 1506;
        public const ushort CMD_ACTIVITY_SUPPLY_BONUS = 1507;
        public const ushort CMD_ACTIVITY_SHARE_TASK = 1508;
        public const ushort ACTIVITY_RESET = 1509;
        public const ushort ACTIVITY_TASK_ALL = 1511;
        public const ushort ACTIVITY_SET_DAILY_SALE = 1512;
        public const ushort ACTIVITY_REMNANT_EXCHANGE = 1513;
        public const ushort CMD_CHAIN_GROUP_SELECT = 1514;
        public const ushort CMD_DIAMOND_MONTHLY_CARD_GIVE = 1515;
        public const ushort CMD_HERO_BOOST_SELECT = 1516;
        public const ushort CMD_ACTIVITY_TAP_SIGN = 1517;
        public const ushort CMD_ACTIVITY_FACEBOOK_SIGN = 1518;
        public const ushort CMD_YUMMY_SYNTHESIS_AUTO = 1519;
        /// <summary>
        /// The two GIFTPACK_ codes are 1551 and 1552. The next block starts at 1601.
        /// </summary>
        public const ushort GIFTPACK_CUSTOM = 1551; 
        public const ushort GIFTPACK_PUSH = 1552;
        /// <summary>
        /// The rank and server-achieve codes run from 1601 to 1610 without a gap.
        /// CMD_RANK_QUERY_AROUND, at 1610, is declared after the three CMD_SERVER_ACHIEVE_ codes.
        /// </summary>
        public const ushort CMD_RANK_QUERY_BOARD = 1601; 
        public const ushort CMD_RANK_QUERY_TOP = 1602;
        public const ushort CMD_RANK_QUERY_TOP1 = 1603;
        public const ushort CMD_RANK_QUERY_INDEX = 1604;
        public const ushort CMD_RANK_QUERY_TOP1_BATCH = 1605;
        public const ushort CMD_RANK_WORSHIP_TOP = 1606;
        public const ushort CMD_SERVER_ACHIEVE_QUERY = 1607;
        public const ushort CMD_SERVER_ACHIEVE_BONUS = 1608;
        public const ushort CMD_SERVER_ACHIEVE_BONUS_ALL = 1609;
        public const ushort CMD_RANK_QUERY_AROUND = 1610;
        /// <summary>
        /// The LADDER_ codes run from 1620 to 1632 but skip 1623 and 1627. LADDER_STARTBATTLE
        /// therefore comes after LADDER_BALANCEBATTLE in value, at 1628 against 1626.
        /// </summary>
        public const ushort LADDER_CHECKVERSION = 1620; 
        public const ushort LADDER_REFRESH = 1621;
        public const ushort LADDER_MATCHBATTLE = 1622;
        public const ushort LADDER_LOAD_OPPONENT = 1624;
        public const ushort LADDER_CHECKBATTLE = 1625;
        public const ushort LADDER_BALANCEBATTLE = 1626;
        public const ushort LADDER_STARTBATTLE = 1628;
        public const ushort LADDER_CHALLENGE_BUY = 1629;
        public const ushort LADDER_JUMP_BATTLE = 1630;
        public const ushort LADDER_WEEKLY_BONUS = 1631;
        public const ushort LADDER_WORSHIP = 1632;
        /// <summary>
        /// ASSIGN_ takes 1641 to 1648 and REWARDBOARD_ takes 1651 to 1655. Each block starts on a
        /// value ending in 1, and 1649 to 1650 stay unused between them.
        /// </summary>
        public const ushort ASSIGN_ACCEPT = 1641; 
        public const ushort ASSIGN_SPEEDUP = 1642;
        public const ushort ASSIGN_RESET = 1643;
        public const ushort ASSIGN_FINISH = 1644;
        public const ushort ASSIGN_WORKED = 1645;
        public const ushort ASSIGN_ALLACCEPT = 1646;
        public const ushort ASSIGN_ALLFINISH = 1647;
        public const ushort ASSIGN_LOCK = 1648;
        public const ushort REWARDBOARD_ACCEPT = 1651; 
        public const ushort REWARDBOARD_SPEEDUP = 1652;
        public const ushort REWARDBOARD_REFRESH = 1653;
        public const ushort REWARDBOARD_FINISH = 1654;
        public const ushort REWARDBOARD_UPDATE = 1655;
        /// <summary>
        /// HOME_HEROBONUS is the only code in the 1680s. The tower blocks follow at 1721 to 1725
        /// and 1731 to 1735, again starting on values ending in 1.
        /// </summary>
        public const ushort HOME_HEROBONUS = 1681; 
        public const ushort TOWER_START_BATTLE = 1721; 
        public const ushort TOWER_BALANCE_GAME = 1722; 
        public const ushort TOWER_DAILY_REWARD = 1723; 
        public const ushort TOWER_ACHIEVE = 1724; 
        public const ushort TOWER_JUMP = 1725;
        public const ushort RACETOWER_START_BATTLE = 1731; 
        public const ushort RACETOWER_BALANCE_GAME = 1732; 
        public const ushort RACETOWER_DAILY_REWARD = 1733;
        public const ushort RACETOWER_TASK_REWARD = 1734; 
        public const ushort RACETOWER_TASK_SCHEDULE = 1735;
        /// <summary>
        /// The THRONE_ codes run from 1740 to 1750. The ZODIAC_ codes continue straight on at 1751
        /// to 1753, so the two blocks share one unbroken range from 1740 to 1753.
        /// </summary>
        public const ushort THRONE_DECOMPOSECHIP = 1740; 
        public const ushort THRONE_UPGRADE = 1741; 
        public const ushort THRONE_SETUNIT = 1742; 
        public const ushort THRONE_OFFUNIT = 1743; 
        public const ushort THRONE_REPLACE = 1744; 
        public const ushort THRONE_STARUP = 1745; 
        public const ushort THRONE_COMPOSE = 1746; 
        public const ushort THRONE_REBIRTH = 1747; 
        public const ushort THRONE_ENERGY = 1748; 
        public const ushort THRONE_ENERGYOFF = 1749; 
        public const ushort THRONE_FETTERUPGRADE = 1750;
        public const ushort ZODIAC_UPGRADE = 1751; 
        public const ushort ZODIAC_RESET = 1752; 
        public const ushort ZODIAC_STELE_UPGRADE = 1753;
        /// <summary>
        /// The CMD_RELIC_ codes run from 1771 to 1777 without a gap. They are the last request
        /// codes below 2000 in declaration order, but the 1800 to 1809 and 1900s blocks declared
        /// earlier are numerically higher.
        /// </summary>
        public const ushort CMD_RELIC_DRAW = 1771; 
        public const ushort CMD_RELIC_DRAW_GUARD = 1772; 
        public const ushort CMD_RELIC_UPGRADE = 1773; 
        public const ushort CMD_RELIC_USE = 1774; 
        public const ushort CMD_RELIC_SHARE = 1775; 
        public const ushort CMD_RELIC_ACCU = 1776; 
        public const ushort CMD_RELIC_USE_ASS = 1777;
        /// <summary>
        /// The UNIT_ codes run from 2001 to 2039 with many gaps. For example, 2002 to 2004, 2007 to
        /// 2008 and 2010 to 2016 are not used. The last three, from CMD_UNIT_DRESS_CHAGNE to
        /// CMD_UNIT_REPLACEMENT_SELECT, carry the CMD_ prefix but stay in the same range.
        /// </summary>
        public const ushort UNIT_LEVELUP = 2001; 
        public const ushort UNIT_BAG_CAPACITY = 2005; 
        public const ushort UNIT_LOCK = 2006; 
        public const ushort UNIT_QUALITY = 2009; 
        public const ushort UNIT_QUICK_QUALITY = 2017; 
        public const ushort UNIT_REBIRTH = 2019; 
        public const ushort UNIT_GET = 2022; 
        public const ushort UNIT_BIOGRAPHY = 2025; 
        public const ushort UNIT_DISMISS = 2026; 
        public const ushort UNIT_OTHERWORLD_LINK = 2028; 
        public const ushort UNIT_OTHERWORLD_DISLINK = 2029; 
        public const ushort UNIT_ROLLBACK = 2030; 
        public const ushort UNIT_DISPLACE = 2031; 
        public const ushort UNIT_DRESS = 2032; 
        public const ushort UNIT_AWAKEN = 2033; 
        public const ushort UNIT_AWAKEN_BACK = 2034;
        public const ushort UNIT_BUYDAILYUPGIFTPACK = 2035; 
        public const ushort UNIT_ATLASBONUS = 2036;
        public const ushort CMD_UNIT_DRESS_CHAGNE = 2037; 
        public const ushort CMD_UNIT_REPLACEMENT = 2038; 
        public const ushort CMD_UNIT_REPLACEMENT_SELECT = 2039;
        /// <summary>
        /// The CMD_RESONATE_ codes run from 2101 to 2112 without a gap. CMD_SET_QUICK_UP_LIKE takes
        /// 2107 in the middle of them.
        /// </summary>
        public const ushort CMD_RESONATE_UNLOCK = 2101;
        public const ushort CMD_RESONATE_TAKEON = 2102;
        public const ushort CMD_RESONATE_TAKEOFF = 2103;
        public const ushort CMD_RESONATE_RESETTIME = 2104;
        public const ushort CMD_RESONATE_BREAKTHROUGH = 2105;
        public const ushort CMD_RESONATE_LEVELUP = 2106;
        public const ushort CMD_SET_QUICK_UP_LIKE = 2107;
        public const ushort CMD_RESONATE_HOLY_CORE = 2108;
        public const ushort CMD_RESONATE_HOLY_RESETTIME = 2109;
        public const ushort CMD_RESONATE_HOLY_TAKEON = 2110;
        public const ushort CMD_RESONATE_HOLY_TAKEOFF = 2111;
        public const ushort CMD_RESONATE_EQUIP_GROUP = 2112;
        /// <summary>
        /// The MAIL_ codes take 2201 to 2207 in a row. A separate code with a related name,
        /// MSG_PUSH_MAIL_DELETED, is in the MSG_ family at 518 and does not clash with these
        /// values.
        /// </summary>
        public const ushort MAIL_SEND = 2201; 
        public const ushort MAIL_REFRESH = 2202; 
        public const ushort MAIL_DELETE = 2203; 
        public const ushort MAIL_REDA = 2204; 
        public const ushort MAIL_ATTACHED = 2205; 
        public const ushort MAIL_ATTACHEDALL = 2206;
        public const ushort MAIL_VERSION = 2207;
        /// <summary>
        /// The TEAM_ codes run from 3001 to 3016 but skip 3010 and 3011. QUERY_OTHERTEAM takes 3012
        /// inside this range.
        /// </summary>
        public const ushort TEAM_UNIT_UP = 3001; 
        public const ushort TEAM_UNIT_DOWN = 3002; 
        public const ushort TEAM_ADD = 3003; 
        public const ushort TEAM_CREATE = 3004; 
        public const ushort TEAM_RESET = 3005; 
        public const ushort TEAM_SWITCH = 3006; 
        public const ushort TEAM_SET_NAME = 3007; 
        public const ushort TEAM_SET_FAVOUR = 3008; 
        public const ushort TEAM_SET_SHAPE = 3009; 
        public const ushort QUERY_OTHERTEAM = 3012; 
        public const ushort TEAM_BONUS = 3013; 
        public const ushort TEAM_SKILL_UP = 3014; 
        public const ushort TEAM_UNIT_ALL_DOWN = 3015; 
        public const ushort TEAM_REINFORCEMENTS_SET = 3016;
        /// <summary>
        /// Two groups of three follow the same pattern: a base code and two follow-ups.
        /// CMD_MATCHTEAM_ takes 3150 to 3152 and CMD_BATTLELOGDATA_ takes 3160 to 3162.
        /// </summary>
        public const ushort CMD_MATCHTEAM_GET = 3150;
        public const ushort CMD_MATCHTEAM_GETTEAM = 3151;
        public const ushort CMD_MATCHTEAM_GETTEAMS = 3152;
        public const ushort CMD_BATTLELOGDATA_GET = 3160;
        public const ushort CMD_BATTLELOGDATA_GETLOG = 3161;
        public const ushort CMD_BATTLELOGDATA_GETLOGS = 3162;
        /// <summary>
        /// The CMD_FRIEND_ codes run from 3201 to 3223 without a gap. CMD_SETDUEL follows at 3224.
        /// The MSG_FRIEND_ codes in the MSG_ family are at 1101 to 1104 and do not overlap this
        /// range.
        /// </summary>
        public const ushort CMD_FRIEND_SEARCH = 3201; 
        public const ushort CMD_FRIEND_SUGGEST = 3202;
        public const ushort CMD_FRIEND_APPLY = 3203;
        public const ushort CMD_FRIEND_APPLY_ALL = 3204;
        public const ushort CMD_FRIEND_AGREE = 3205;
        public const ushort CMD_FRIEND_REJECT = 3206;
        public const ushort CMD_FRIEND_DELETE = 3207;
        public const ushort CMD_FRIEND_AGREE_ALL = 3208;
        public const ushort CMD_FRIEND_REJECT_ALL = 3209;
        public const ushort CMD_FRIEND_DELETE_ALL = 3210;
        public const ushort CMD_FRIEND_BLACK = 3211;
        public const ushort CMD_FRIEND_BLACK_OUT = 3212;
        public const ushort CMD_FRIEND_LOAD = 3213;
        public const ushort CMD_FRIEND_LOAD_APPLY = 3214; 
        public const ushort CMD_FRIEND_LOAD_BLACK = 3215;
        public const ushort CMD_FRIEND_LOCK = 3216;
        public const ushort CMD_FRIEND_POINT_SEND = 3217;
        public const ushort CMD_FRIEND_POINT_RECV = 3218;
        public const ushort CMD_FRIEND_POINT_ALL = 3219;
        public const ushort CMD_FRIEND_DRAW = 3220;
        public const ushort CMD_FRIEND_DUEL = 3221;
        public const ushort CMD_FRIEND_CHAT = 3222;
        public const ushort CMD_FRIEND_LOAD_CHAT = 3223;
        public const ushort CMD_SETDUEL = 3224;
        /// <summary>
        /// The CMD_LEGION_ codes run from 3501 to 3535 but skip 3520 and 3521. The MSG_LEGION_
        /// codes, at 1001 to 1006, are in the other family and are looked up only by GetMSG.
        /// </summary>
        public const ushort CMD_LEGION_CREATE = 3501; 
        public const ushort CMD_LEGION_DISMISS = 3502; 
        public const ushort CMD_LEGION_SEARCH = 3503; 
        public const ushort CMD_LEGION_APPLY_JOIN = 3504; 
        public const ushort CMD_LEGION_AGREE_JOIN = 3505; 
        public const ushort CMD_LEGION_REJECT_JOIN = 3506; 
        public const ushort CMD_LEGION_QUIT = 3507; 
        public const ushort CMD_LEGION_KICKOUT = 3508; 
        public const ushort CMD_LEGION_RENAME = 3509; 
        public const ushort CMD_LEGION_SET_POST = 3510; 
        public const ushort CMD_LEGION_TRANSFER = 3511; 
        public const ushort CMD_LEGION_IMPEACH = 3512; 
        public const ushort CMD_LEGION_SET_NOTICE = 3513; 
        public const ushort CMD_LEGION_SET_SETTINGS = 3514; 
        public const ushort CMD_LEGION_SEND_SLOGAN = 3515; 
        public const ushort CMD_LEGION_QUERY_RECORD = 3516; 
        public const ushort CMD_LEGION_LOAD_APPLICANTS = 3517; 
        public const ushort CMD_LEGION_SET_ICON = 3518; 
        public const ushort CMD_LEGION_DONATE = 3519; 
        public const ushort CMD_LEGION_ADD_AID = 3522; 
        public const ushort CMD_LEGION_ADD_AID_PROGRESS = 3523;
        public const ushort CMD_LEGION_REWARD_AID = 3524; 
        public const ushort CMD_LEGION_AID_ACHIEVE = 3525; 
        public const ushort CMD_LEGION_SEND_AID_CHAT = 3526; 
        public const ushort CMD_LEGION_VIEW = 3527;
        public const ushort CMD_LEGION_WAR_ACHIEVE = 3528;
        public const ushort CMD_LEGION_WAR_GET_BALANCE_BOX = 3529;
        public const ushort CMD_LEGION_WAR_QUIT_MEMBERS = 3530;
        public const ushort CMD_LEGION_REDPACKET_SEND = 3531;
        public const ushort CMD_LEGION_REDPACKET_GET = 3532;
        public const ushort CMD_LEGION_REDPACKET_FIGURES = 3533;
        public const ushort CMD_LEGION_DAILYSHOP_BARGAIN = 3534; 
        public const ushort CMD_LEGION_DAILYSHOP_BUY = 3535;
        /// <summary>
        /// The CMD_ZONELEGIONCUP_ codes take 3551 to 3560 in a row. The CMD_ZONECUP_ codes further
        /// down use 8250 to 8257 in a separate range.
        /// </summary>
        public const ushort CMD_ZONELEGIONCUP_VOTE = 3551;
        public const ushort CMD_ZONELEGIONCUP_VOTE_LIST = 3552;
        public const ushort CMD_ZONELEGIONCUP_VOTE_MATCH = 3553;
        public const ushort CMD_ZONELEGIONCUP_LOAD_GROUPS = 3554;
        public const ushort CMD_ZONELEGIONCUP_MY_MATCH = 3555;
        public const ushort CMD_ZONELEGIONCUP_UPDATE_TEAM = 3556;
        public const ushort CMD_ZONELEGIONCUP_LOAD_MATCH = 3557;
        public const ushort CMD_ZONELEGIONCUP_LAST_CHAMPION = 3558;
        public const ushort CMD_ZONELEGIONCUP_SET_TEAM_LIST = 3559;
        public const ushort CMD_ZONELEGIONCUP_GET_TEAM = 3560;
        /// <summary>
        /// The CMD_COLLECTION_ codes take 4001 to 4013 without a gap. The item block that follows
        /// starts at 4102, not 4101.
        /// </summary>
        public const ushort CMD_COLLECTION_COMPOUND = 4001; 
        public const ushort CMD_COLLECTION_ACTIVE = 4002; 
        public const ushort CMD_COLLECTION_STAR = 4003; 
        public const ushort CMD_COLLECTION_UPGRADE = 4004; 
        public const ushort CMD_COLLECTION_SWAPSKILL = 4005; 
        public const ushort CMD_COLLECTION_CONFIGSKILL = 4006; 
        public const ushort CMD_COLLECTION_TAKEOFFSKILL = 4007; 
        public const ushort CMD_COLLECTION_ATTR = 4008; 
        public const ushort CMD_COLLECTION_CHANGEPOOL = 4009; 
        public const ushort CMD_COLLECTION_STELE_ACTIVE = 4010; 
        public const ushort CMD_COLLECTION_STELE_RESET = 4011; 
        public const ushort CMD_COLLECTION_DECOMPOSE = 4012; 
        public const ushort CMD_COLLECTION_AUTO = 4013;
        /// <summary>
        /// The item codes run from 4102 to 4114 but skip 4106. CUSTOMBOX_USE and EQUIPBOX_USE,
        /// which have no ITEM_ prefix, take 4107 and 4109 within this range.
        /// </summary>
        public const ushort ITEM_BOX_OPEN = 4102; 
        public const ushort ITEM_BOX_ALLOPEN = 4103; 
        public const ushort ITEM_USE = 4104; 
        public const ushort ITEM_WEEK_CARD = 4105;
        public const ushort CUSTOMBOX_USE = 4107; 
        public const ushort ITEM_STARDUST_COMPOSE = 4108;
        public const ushort EQUIPBOX_USE = 4109;
        public const ushort ITEM_ALL_USE_BOX = 4110;
        public const ushort ITEM_ALL_USE_UNIT = 4111;
        public const ushort CMD_ITEM_COMMON_COMPOSE = 4112;
        public const ushort CMD_ITEM_PROP_SYNTHESIS = 4113;
        public const ushort CMD_ITEM_LIMIT_BOXS = 4114;
        /// <summary>
        /// The CMD_EQUIP_ codes take 4202 to 4215 without a gap. The CMD_EMBLEM_ codes then run
        /// from 4230 to 4244 without a gap.
        /// </summary>
        public const ushort CMD_EQUIP_TAKEON = 4202; 
        public const ushort CMD_EQUIP_TAKEOFF = 4203; 
        public const ushort CMD_EQUIP_STRENGTH = 4204; 
        public const ushort CMD_EQUIP_ONEEQUIP = 4205; 
        public const ushort CMD_EQUIP_ONEDISEQUIP = 4206; 
        public const ushort CMD_EQUIP_EQUIPCHANGE = 4207; 
        public const ushort CMD_EQUIP_DECOMPOSE = 4208; 
        public const ushort CMD_EQUIP_ALLDECOMPOSE = 4209;
        public const ushort CMD_EQUIP_COMPOSE = 4210; 
        public const ushort CMD_EQUIP_ALLCOMPOSE = 4211; 
        public const ushort CMD_EQUIP_STARUP = 4212; 
        public const ushort CMD_EQUIP_REFINE = 4213; 
        public const ushort CMD_EQUIP_AWAKE = 4214; 
        public const ushort CMD_EQUIP_GOLDCOMPOSE = 4215;
        public const ushort CMD_EMBLEM_TAKEON = 4230;
        public const ushort CMD_EMBLEM_TAKEOFF = 4231; 
        public const ushort CMD_EMBLEM_COMPOSE = 4232; 
        public const ushort CMD_EMBLEM_DECOMPOSE = 4233; 
        public const ushort CMD_EMBLEM_RESET = 4234; 
        public const ushort CMD_EMBLEM_RESETSAVE = 4235; 
        public const ushort CMD_EMBLEM_REFINE = 4236; 
        public const ushort CMD_EMBLEM_BOX = 4237; 
        public const ushort CMD_EMBLEM_SELECT = 4238;
        public const ushort CMD_EMBLEM_LOCK = 4239;
        public const ushort CMD_EMBLEM_BACK = 4240;
        public const ushort CMD_EMBLEM_STARUP = 4241;
        public const ushort CMD_EMBLEM_HOLYTAKEON = 4242;
        public const ushort CMD_EMBLEM_HOLYTAKEOFF = 4243;
        public const ushort CMD_EMBLEM_ALLCOMPOSE = 4244;
        /// <summary>
        /// The SHOP_ codes take 4301 to 4303. The battle block that follows starts at 5001.
        /// </summary>
        public const ushort SHOP_BUYITEM = 4301; 
        public const ushort SHOP_REFRESH = 4302;
        public const ushort SHOP_BUYITEM_AUTO = 4303;
        /// <summary>
        /// The battle and HOOK_ codes run from 5001 to 5012 but skip 5009. BATTLE_FIRST_CHARGE is
        /// the highest of them, at 5012.
        /// </summary>
        public const ushort START_BATTLE = 5001; 
        public const ushort JUMP_BATTLE = 5002; 
        public const ushort BALANCE_GAME = 5003;
        public const ushort HOOK_ADDBATTLE = 5004; 
        public const ushort HOOK_BATTLE = 5005;
        public const ushort HOOK_ENDBATTLE = 5006; 
        public const ushort HOOK_CLEARBATTLE = 5007; 
        public const ushort BATTLE_ABANDON = 5008; 
        public const ushort UPLOAD_BATTLEINFO = 5010;
        public const ushort HOOK_CLEARBATTLE_SAVEDATA = 5011;
        public const ushort BATTLE_FIRST_CHARGE = 5012;
        /// <summary>
        /// The LODE_ codes take 6011 to 6022 without a gap. The DRAW_ codes follow at 6051 to 6058,
        /// and the TASK_ codes at 6071 to 6075.
        /// </summary>
        public const ushort LODE_RECEIVE = 6011; 
        public const ushort LODE_RECEIVE_ALL = 6012; 
        public const ushort LODE_CHALLENGE = 6013; 
        public const ushort LODE_BALANCE = 6014; 
        public const ushort LODE_HERO_SETTLE = 6015;
        public const ushort LODE_BOSS_INIT = 6016; 
        public const ushort LODE_BOSS_OVER = 6017; 
        public const ushort LODE_BATTLE_BOSS = 6018; 
        public const ushort LODE_BALANCE_BOSS = 6019; 
        public const ushort LODE_HERO_DOWN = 6020; 
        public const ushort LODE_JUMP = 6021; 
        public const ushort LODE_JUMP_BOSS = 6022;
        public const ushort DRAW_BUYTOKEN = 6051; 
        public const ushort DRAW_START = 6052; 
        public const ushort DRAW_WISH = 6053; 
        public const ushort DRAW_RACE_START = 6054; 
        public const ushort DRAW_RACE_UNLOCK = 6055; 
        public const ushort DRAW_SCORE_START = 6056; 
        public const ushort DRAW_RACEACCU = 6057; 
        public const ushort DRAW_NORMAL = 6058;
        public const ushort TASK_DAILY_REWARD = 6071; 
        public const ushort TASK_DAILY_ACTIVE = 6072; 
        public const ushort TASK_MAIN_REWARD = 6073; 
        public const ushort TASK_WEEKLY_REWARD = 6074; 
        public const ushort TASK_WEEKLY_ACTIVE = 6075;
        /// <summary>
        /// WISH_START is the only code at 6091. The EXPLORE_ codes follow at 6101 to 6104.
        /// </summary>
        public const ushort WISH_START = 6091;
        public const ushort EXPLORE_REWARD = 6101; 
        public const ushort EXPLORE_REFRESH = 6102; 
        public const ushort EXPLORE_QUICK = 6103; 
        public const ushort EXPLORE_QUICK_LEGACY = 6104;
        /// <summary>
        /// The SECRETMAP_ codes run from 6121 to 6140 without a gap. The DAILYBOSS_ block starts
        /// right after, at 6141.
        /// </summary>
        public const ushort SECRETMAP_ENTER = 6121; 
        public const ushort SECRETMAP_MOVE = 6122; 
        public const ushort SECRETMAP_TRANSMIT = 6123; 
        public const ushort SECRETMAP_ASSIGN = 6124; 
        public const ushort SECRETMAP_ASSIGN_REFRESH = 6125; 
        public const ushort SECRETMAP_ASSIGN_REC = 6126; 
        public const ushort SECRETMAP_JUMP = 6127; 
        public const ushort SECRETMAP_START_BATTLE = 6128; 
        public const ushort SECRETMAP_BALANCE_GAME = 6129; 
        public const ushort SECRETMAP_RES_REC = 6130; 
        public const ushort SECRETMAP_ARCHIEVE_REC = 6131; 
        public const ushort SECRETMAP_CASE = 6132; 
        public const ushort SECRETMAP_EVENT_MOVE = 6133; 
        public const ushort SECRETMAP_OPTION = 6134;
        public const ushort SECRETMAP_SPECIAL = 6135;
        public const ushort SECRETMAP_GAMEPOINT = 6136;
        public const ushort SECRETMAP_TOGGLE = 6137;
        public const ushort SECRETMAP_TURRET = 6138;
        public const ushort SECRETMAP_CIRCUIT = 6139;
        public const ushort SECRETMAP_JUMP_BATTLE = 6140;
        /// <summary>
        /// The DAILYBOSS_ codes use 6141 to 6144, then jump to 6149 and 6150. Values 6145 to 6148
        /// are not used.
        /// </summary>
        public const ushort DAILYBOSS_START_BATTLE = 6141; 
        public const ushort DAILYBOSS_BUYTIMES = 6142; 
        public const ushort DAILYBOSS_SWEEP = 6143; 
        public const ushort DAILYBOSS_SWEEP_ALL = 6144; 
        public const ushort DAILYBOSS_BALANCE_GAME = 6149; 
        public const ushort DAILYBOSS_RECEIVE = 6150;
        /// <summary>
        /// The atlas and CMD_ORIGINALTAR_ codes take 6153 to 6159 without a gap. PICTRUEREWORD_GET
        /// takes 6155 among them.
        /// </summary>
        public const ushort MONSTERATLAS_NEW = 6153; 
        public const ushort MONSTERATLAS_ACTUP = 6154;
        public const ushort PICTRUEREWORD_GET = 6155;
        public const ushort MONSTERATLAS_NEW_ALL = 6156;
        public const ushort MONSTERATLAS_ALL = 6157;
        public const ushort CMD_ORIGINALTAR_ACTIVE = 6158;
        public const ushort CMD_ORIGINALTAR_RESET = 6159;
        /// <summary>
        /// Three short runs follow. The ruins and remnant codes take 6180 to 6182, the holy-item
        /// codes 6191 to 6193, and the BOOK_ codes 6303 to 6305.
        /// </summary>
        public const ushort DRAW_RUINS = 6180;
        public const ushort DRAW_RUINS_BUY = 6181;
        public const ushort REMNANT_RECEIVEBOX = 6182;
        public const ushort HOLY_ITEM_ACTIVE = 6191;
        public const ushort HOLY_ITEM_UPGRADE = 6192;
        public const ushort CMD_HOLY_ITEM_ROLLBACK = 6193;
        public const ushort BOOK_TASKWORK = 6303;
        public const ushort BOOK_UPDATE = 6304;
        public const ushort BOOK_UNLOCKTASK = 6305;
        /// <summary>
        /// The TRIAL_ codes start at 6400 rather than 6401 and run without a gap to 6412. The
        /// TRIAL_TOWER_ codes are separate, at 8500 to 8505.
        /// </summary>
        public const ushort TRIAL_START = 6400; 
        public const ushort TRIAL_START_BATTLE = 6401; 
        public const ushort TRIAL_FOOT_BATTLE = 6402; 
        public const ushort TRIAL_GET_HERO = 6403; 
        public const ushort TRIAL_CAMP = 6404; 
        public const ushort TRIAL_ALTAR = 6405; 
        public const ushort TRIAL_REVIVE = 6406; 
        public const ushort TRIAL_BUY = 6407; 
        public const ushort TRIAL_TRY_BATTLE = 6408; 
        public const ushort TRIAL_SHOP_ENTER_EXIT = 6409; 
        public const ushort TRIAL_NEXT = 6410; 
        public const ushort TRIAL_SELECT_REMAINS = 6411; 
        public const ushort TRIAL_STOREY_REWARD = 6412;
        /// <summary>
        /// From here the blocks mostly start on round hundreds or fifties: 6500, 6600, 6700, 6800,
        /// 6850, 6901, 6950, 7000, 7500 and 7550. Each block counts up from its base without gaps.
        /// </summary>
        public const ushort POWERCHIP_UPGRAD = 6500; 
        public const ushort POWERCHIP_SPEED = 6501; 
        public const ushort POWERCHIP_HARVEST = 6502; 
        public const ushort POWERCHIP_SCIENCE_UP = 6503;
        public const ushort EXERCISE_TRY_BATTLE = 6600; 
        public const ushort EXERCISE_BATTLE_OVER = 6601; 
        public const ushort EXERCISE_GER_REWARD = 6602;
        public const ushort LEGIONBOSS_START_BATTLE = 6700;
        public const ushort LEGIONBOSS_BALANCE_GAME = 6701;
        public const ushort LEGIONBOSS_ACHIEVE = 6702;
        public const ushort CMD_LEGIONBOSS_BUY = 6703;
        public const ushort CMD_LEGIONBOSS_RANK = 6704;
        public const ushort CMD_LEGIONBOSS_SWEEP = 6705;
        public const ushort CMD_LEGIONBOSS_SWEEP_ASSISTANT = 6706;
        public const ushort ENGINE_UPGRAD = 6800;
        public const ushort CMD_ENGINE_CRYSTAL = 6801;
        public const ushort PART_PIECE = 6850;
        public const ushort PART_SYNTHESIS = 6852;
        public const ushort PART_SYNTHESIS_AUTO = 6853;
        public const ushort PART_SYNTHESIS_AUTONEW = 6854;
        public const ushort CMD_LEGIONWAR_GET_ENEMY_POINTS = 6901;
        public const ushort CMD_LEGIONWAR_LOAD_OPPONENT = 6902;
        public const ushort CMD_LEGIONWAR_STARTBATTLE = 6903;
        public const ushort CMD_LEGIONWAR_MOP_UP = 6904;
        public const ushort CMD_LEGIONWAR_VIEW_TEAM = 6905;
        public const ushort CMD_LEGIONWAR_GET_BATTLE_LIST = 6906;
        public const ushort TOHNO_BATTLE = 6950;
        public const ushort TOHNO_BATTLE_OVER = 6951;
        public const ushort TOHNO_STAR_REWARD = 6952;
        public const ushort TOHNO_STAR_WIPEOUT = 6953;
        public const ushort TOHNO_BATTLE_JUMP = 6954;
        public const ushort TOHNO_STAR_WIPEOUT_All = 6955;
        public const ushort KUROSHIO_START_BATTLE = 7000;
        public const ushort KUROSHIO_BALANCE_GAME = 7001;
        public const ushort KUROSHIO_DAILY_SETTLEMENT = 7002;
        public const ushort KUROSHIO_DAILY_REWORD = 7003;
        public const ushort DIAMONDADV_PLAY = 7500;
        public const ushort DIAMONDADV_BATTLE = 7501;
        public const ushort DIAMONDADV_BATTLE_OVER = 7502;
        public const ushort DIAMONDADV_WHEEL = 7503;
        public const ushort DIAMONDADV_BOX = 7504;
        public const ushort DIAMONDADV_TASKREWARD = 7505;
        public const ushort DIAMONDADV_JUMP = 7506;
        public const ushort DIAMONDADV_AUTO = 7507;
        public const ushort ARK_FETTERUPGRADE = 7550;
        public const ushort ARK_UNLOCKSHAPE = 7551;
        public const ushort ARK_UPGRADESTAR = 7552;
        public const ushort ARK_ARTISANUPGRADE = 7553;
        public const ushort ARK_SORTSKILL = 7554;
        public const ushort ARK_DRAWSHAPE = 7555;
        public const ushort ARK_RECEIVEBOX = 7556;
        public const ushort ARK_SWAPSKILL = 7557;
        public const ushort ARK_CONFIGSKILL = 7558;
        public const ushort ARK_TAKEOFFSKILL = 7559;
        public const ushort ARK_DECOMPOSECHIP = 7560;
        public const ushort ARK_WISHSHAPE = 7561;
        /// <summary>
        /// One range from 8000 to 8028 holds both the CASTLEPEAK_ and GODREGION_ codes. It skips
        /// 8011, 8020 and 8027, and CASTLEPEAK_WORSHIP_All at 8028 is declared last.
        /// </summary>
        public const ushort CASTLEPEAK_MATCH = 8000;
        public const ushort CASTLEPEAK_LOAD_OPPONENT = 8001;
        public const ushort CASTLEPEAK_STARTBATTLE = 8002;
        public const ushort CASTLEPEAK_GET_LIST = 8003;
        public const ushort CASTLEPEAK_GET_TOPLIST = 8004;
        public const ushort CASTLEPEAK_WORSHIP = 8005;
        public const ushort CASTLEPEAK_GOD = 8006;
        public const ushort CASTLEPEAK_REWARD = 8007;
        public const ushort GODREGION_GET_ALL = 8008;
        public const ushort GODREGION_LOAD_ENEMY = 8009;
        public const ushort GODREGION_BATTLE_SETTLE = 8010;
        public const ushort GODREGION_HOST_DATA = 8012;
        public const ushort GODREGION_HOST_ALL_DATA = 8013;
        public const ushort GODREGION_TO_GUARD = 8014;
        public const ushort GODREGION_REQUEST_GRAYER = 8015;
        public const ushort GODREGION_HOST_REQUEST = 8016;
        public const ushort GODREGION_REQUEST_GRAYER_ARGEE = 8017;
        public const ushort GODREGION_REQUEST_GRAYER_REFUES = 8018;
        public const ushort GODREGION_REQUEST_GRAYER_ARGEE_REFUES_ALL = 8019;
        public const ushort GODREGION_HOST_REQUEST_SETTING = 8021;
        public const ushort GODREGION_OVER_BLESSING = 8022;
        public const ushort GODREGION_GET_SHOW_DATA = 8023;
        public const ushort GODREGION_REQUEST_GRAYER_CANCEL = 8024;
        public const ushort GODREGION_SHOW_HOST_REWARD = 8025;
        public const ushort GODREGION_GET_HOST_REWARD = 8026;
        public const ushort CASTLEPEAK_WORSHIP_All = 8028;
        /// <summary>
        /// The CMD_AREA_TRAIN_ and CMD_AREA_VIEW_PLAYER codes run from 8100 to 8119 without a gap.
        /// Other CMD_AREA_ service codes sit at 9400, 9800 and 9900.
        /// </summary>
        public const ushort CMD_AREA_TRAIN_SERVICE = 8100;
        public const ushort CMD_AREA_TRAIN_JOIN = 8101;
        public const ushort CMD_AREA_TRAIN_VIEW_ROOM = 8102;
        public const ushort CMD_AREA_TRAIN_START_SENIOR = 8103;
        public const ushort CMD_AREA_TRAIN_START_NORMAL = 8104;
        public const ushort CMD_AREA_TRAIN_STOP = 8105;
        public const ushort CMD_AREA_VIEW_PLAYER = 8106;
        public const ushort CMD_AREA_TRAIN_LOAD_OPPONENT = 8107;
        public const ushort CMD_AREA_TRAIN_START_BATTLE = 8108;
        public const ushort CMD_AREA_TRAIN_VIEW_CAMPS = 8109;
        public const ushort CMD_AREA_TRAIN_TRANSFER_CAMP = 8110;
        public const ushort CMD_AREA_TRAIN_FIND_EMPTY = 8111;
        public const ushort CMD_AREA_TRAIN_FIND_ENEMY = 8112;
        public const ushort CMD_AREA_TRAIN_FIND_SNATCH = 8113;
        public const ushort CMD_AREA_TRAIN_BUY_BATTLE_TIMES = 8114;
        public const ushort CMD_AREA_TRAIN_DRAW_LOW = 8115;
        public const ushort CMD_AREA_TRAIN_DRAW_HIGH = 8116;
        public const ushort CMD_AREA_TRAIN_DRAW_LOW_BOX = 8117;
        public const ushort CMD_AREA_TRAIN_DRAW_HIGH_BOX = 8118;
        public const ushort CMD_AREA_TRAIN_ATK_ROBOT = 8119;
        /// <summary>
        /// ZONEDAN_ takes 8200 to 8204, and CMD_ZONECUP_ takes 8250 to 8257. MSG_PUSH_ZONECUP_VOTE,
        /// at 514, belongs to the other family.
        /// </summary>
        public const ushort ZONEDAN_JOIN = 8200;
        public const ushort ZONEDAN_MATE = 8201;
        public const ushort ZONEDAN_WORSHIP = 8202;
        public const ushort ZONEDAN_DAILY_REWARD = 8203;
        public const ushort ZONEDAN_REACH_REWARD = 8204;
        public const ushort CMD_ZONECUP_VOTE = 8250;
        public const ushort CMD_ZONECUP_VOTE_LIST = 8251;
        public const ushort CMD_ZONECUP_VOTE_MATCH = 8252;
        public const ushort CMD_ZONECUP_LOAD_GROUPS = 8253;
        public const ushort CMD_ZONECUP_MY_MATCH = 8254;
        public const ushort CMD_ZONECUP_UPDATE_TEAM = 8255;
        public const ushort CMD_ZONECUP_LOAD_MATCH = 8256;
        public const ushort CMD_ZONECUP_DAN_RANK = 8257;
        public const ushort HOME_GUARD_UP_DOWN = 8300;
        public const ushort HOME_GUARD_BATTLE = 8301;
        public const ushort HOME_GUARD_SELECT_ASSIST = 8302;
        public const ushort HOME_GUARD_BATTLE_OVER = 8303;
        public const ushort HOME_GUARD_CHANGE_UNIT = 8304;
        public const ushort HOME_GUARD_PROGRESS_REWARD = 8305;
        public const ushort HOME_GUARD_PROGRESS_REWARD_END = 8306;
        /// <summary>
        /// The CMD_DICEMAP_ codes run from 8400 to 8423 without a gap. At 24 codes, this is the
        /// largest single-prefix run here.
        /// </summary>
        public const ushort CMD_DICEMAP_ROLL = 8400;
        public const ushort CMD_DICEMAP_FINISH = 8401;
        public const ushort CMD_DICEMAP_UP_EVENT = 8402;
        public const ushort CMD_DICEMAP_SHOP_BUY = 8403;
        public const ushort CMD_DICEMAP_UPGRADE = 8404;
        public const ushort CMD_DICEMAP_GET_SCORE_SHOP = 8405;
        public const ushort CMD_DICEMAP_BUY_SCORE_SHOP = 8406;
        public const ushort CMD_DICEMAP_GET_ACHIEVE_REWARD = 8407;
        public const ushort CMD_DICEMAP_BALANCE_DICE = 8408;
        public const ushort CMD_DICEMAP_BUY_DICE = 8409;
        public const ushort CMD_DICEMAP_SET_AUTO = 8410;
        public const ushort CMD_DICEMAP_GET_MATCH = 8411;
        public const ushort CMD_DICEMAP_SELECT_MATCH = 8412;
        public const ushort CMD_DICEMAP_MATCH_ROLL = 8413;
        public const ushort CMD_DICEMAP_MATCH_EVENT_FINISH = 8414;
        public const ushort CMD_DICEMAP_GET_GUARDEN_REWARD = 8415;
        public const ushort CMD_DICEMAP_MATCH_RETURN = 8416;
        public const ushort CMD_DICEMAP_MATCH_FREEDOM = 8417;
        public const ushort CMD_DICEMAP_ARRESTED_FIGURE = 8418;
        public const ushort CMD_DICEMAP_MATCH_RETURN_BROKEN_GUARDEN = 8419;
        public const ushort CMD_DICEMAP_OCCUPATION_FIGURE = 8420;
        public const ushort CMD_DICEMAP_REPAIR_BROKEN = 8421;
        public const ushort CMD_DICEMAP_FINISH_RUSH_END = 8422;
        public const ushort CMD_DICEMAP_ALL_REPAIR = 8423;
        /// <summary>
        /// Several small blocks follow between 8450 and 8891, each counting up from its own base.
        /// They start at 8450, 8500, 8600, 8700, 8800, 8850, 8870 and 8890. CMD_ABYSS_ skips 8875.
        /// </summary>
        public const ushort CMD_ONLINEREWARD_GET = 8450;
        public const ushort TRIAL_TOWER_START_BATTLE = 8500;
        public const ushort TRIAL_TOWER_BALANCE_GAME = 8501;
        public const ushort TRIAL_TOWER_PROGRESS_REWARD = 8502;
        public const ushort TRIAL_TOWER_JUMP = 8503;
        public const ushort TRIAL_TOWER_PROGRESS_REWARD_ALL = 8504;
        public const ushort TRIAL_TOWER_RANK_REWARD_ALL = 8505;
        public const ushort GOLD_PRESENT_BUY = 8600;
        public const ushort GOLD_PRESENT_REFRESH = 8601;
        public const ushort GOLD_PRESENT_BUY_All = 8602;
        public const ushort CMD_THEME_RED_PACKET_SEND = 8700;
        public const ushort CMD_THEME_RED_PACKET_REWARD = 8701;
        public const ushort CMD_WORLD_TREE_HARVEST = 8800;
        public const ushort CMD_WORLD_TREE_UP = 8801;
        public const ushort CMD_GLORYJOURNEY_MOVE = 8850;
        public const ushort CMD_GLORYJOURNEY_START = 8851;
        public const ushort CMD_GLORYJOURNEY_CRUSH = 8852;
        public const ushort CMD_GLORYJOURNEY_RESET = 8853;
        public const ushort CMD_GLORYJOURNEY_RECEIVE = 8854;
        public const ushort CMD_GLORYJOURNEY_SNEAK = 8855;
        public const ushort CMD_GLORYJOURNEY_TIMES = 8856;
        public const ushort CMD_GLORYJOURNEY_TASK = 8857;
        public const ushort CMD_GLORYJOURNEY_INIT = 8858;
        public const ushort CMD_GLORYJOURNEY_QUICK = 8859;
        public const ushort CMD_ABYSS_INIT = 8870;
        public const ushort CMD_ABYSS_START = 8871;
        public const ushort CMD_ABYSS_JUMP = 8872;
        public const ushort CMD_ABYSS_BALANCE = 8873;
        public const ushort CMD_ABYSS_LEVELBOX = 8874;
        public const ushort CMD_ABYSS_SPELL_USE = 8876;
        public const ushort CMD_ABYSS_RESET = 8877;
        public const ushort CMD_ABYSS_REFRESH = 8878;
        public const ushort CMD_ABYSS_SELECT = 8879;
        public const ushort CMD_ABYSS_OPENSTAR = 8880;
        public const ushort SHAPEGUIDE_RUN = 8890;
        public const ushort SHAPEGUIDE_FINISH = 8891;
        /// <summary>
        /// CMD_RIFT_ takes 8900 and 8901. The CMD_ICESNOW_ codes then run from 8920 to 8929,
        /// skipping 8926, and the CMD_SPRINGOUTING_ codes continue straight on at 8930 to 8937.
        /// </summary>
        public const ushort CMD_RIFT_PLAY = 8900;
        public const ushort CMD_RIFT_BALANCE_GAME = 8901;
        public const ushort CMD_ICESNOW_WISH_SELECT = 8920;
        public const ushort CMD_ICESNOW_DODGEBALL_START = 8921;
        public const ushort CMD_ICESNOW_DODGEBALL_BALANCE = 8922;
        public const ushort CMD_ICESNOW_DODGEBALL_BUY = 8923;
        public const ushort CMD_ICESNOW_DRAW = 8924;
        public const ushort CMD_ICESNOW_DRAW_CHANGE = 8925;
        public const ushort CMD_ICESNOW_HOUSE_REFRESH = 8927;
        public const ushort CMD_ICESNOW_HOUSE_BOX = 8928;
        public const ushort CMD_ICESNOW_VIP_REC = 8929;
        public const ushort CMD_SPRINGOUTING_VIP_REC = 8930;
        public const ushort CMD_SPRINGOUTING_DRAW = 8931;
        public const ushort CMD_SPRINGOUTING_DRAW_CHANGE = 8932;
        public const ushort CMD_SPRINGOUTING_WISH_SELECT = 8933;
        public const ushort CMD_SPRINGOUTING_PAPERKITE_START = 8934;
        public const ushort CMD_SPRINGOUTING_PAPERKITE_BALANCE = 8935;
        public const ushort CMD_SPRINGOUTING_PAPERKITE_BUY = 8936;
        public const ushort CMD_SPRINGOUTING_PAPERKITE_AUTO = 8937;
        /// <summary>
        /// The 8950 to 8953 range mixes two prefixes. CMD_BOSS_RISE_ takes 8950 and 8951, and
        /// CMD_SPRINGOUTING_PLAY and its balance code take 8952 and 8953, apart from the other
        /// CMD_SPRINGOUTING_ codes at 8930 to 8937.
        /// </summary>
        public const ushort CMD_BOSS_RISE_PLAY = 8950;
        public const ushort CMD_BOSS_RISE_BALANCE_GAME = 8951;
        public const ushort CMD_SPRINGOUTING_PLAY = 8952;
        public const ushort CMD_SPRINGOUTING_BALANCE_GAME = 8953;
        /// <summary>
        /// From here each block counts up from its own base: 8980, 9000, 9050, 9070, 9100, 9150 and
        /// 9200. There are no gaps inside these blocks.
        /// </summary>
        public const ushort CMD_ENGINETALENT_UP = 8980;
        public const ushort CMD_ENGINETALENT_OTHERATTR = 8981;
        public const ushort CMD_ENGINETALENT_RESET = 8982;
        public const ushort CMD_HEROPOETRY_GIVE_HERO = 9000;
        public const ushort CMD_HEROPOETRY_START_BATTLE = 9001;
        public const ushort CMD_HEROPOETRY_BALANCE_GAME = 9002;
        public const ushort CMD_HEROPOETRY_BUY_HERO = 9003;
        public const ushort CMD_HEROPOETRY_CHAPTER_REWARD = 9004;
        public const ushort CMD_HEROPOETRY_UP_HERO = 9005;
        public const ushort CMD_FISHING = 9050;
        public const ushort CMD_FISHING_BUY = 9051;
        public const ushort CMD_FISHING_ROD_UPGRADE = 9052;
        public const ushort CMD_FISHING_ROD_STARUP = 9053;
        public const ushort CMD_FISHING_BALANCE = 9054;
        public const ushort CMD_FISHING_FARM = 9055;
        public const ushort CMD_FISHING_AUTO = 9056;
        public const ushort CMD_FISHING_SELL = 9057;
        public const ushort CMD_FISHING_DIAMOND = 9058;
        public const ushort CMD_FISHING_FISH_UPGRADE = 9059;
        public const ushort CMD_FISHING_TASK = 9060;
        public const ushort CMD_FISHING_BAIT = 9061;
        public const ushort CMD_TITLE_BONUS = 9070;
        public const ushort CMD_TITLE_TASK = 9071;
        public const ushort CMD_DRONE_SET_SLOT = 9100;
        public const ushort CMD_DRONE_SET_SLOT_QUICK = 9101;
        public const ushort CMD_DRONE_UPGRADE = 9102;
        public const ushort CMD_DRONE_BREAK = 9103;
        public const ushort CMD_DRONE_STAR_UPGRADE = 9104;
        public const ushort CMD_DRONE_STAR_RESET = 9105;
        public const ushort CMD_DRONE_ENABLE = 9106;
        public const ushort CMD_WILDROAR_JOIN = 9150;
        public const ushort CMD_WILDROAR_GAME_DATA = 9151;
        public const ushort CMD_WILDROAR_GIT_STAGE = 9152;
        public const ushort CMD_WILDROAR_USE_ITEM = 9153;
        public const ushort CMD_WILDROAR_BUY_ITEM = 9154;
        public const ushort CMD_CHALLENGEDUNGEON_INIT = 9200;
        public const ushort CMD_CHALLENGEDUNGEON_QUICKTEAM = 9201;
        public const ushort CMD_CHALLENGEDUNGEON_START = 9202;
        public const ushort CMD_CHALLENGEDUNGEON_JUMP = 9203;
        public const ushort CMD_CHALLENGEDUNGEON_BALANCE = 9204;
        public const ushort CMD_CHALLENGEDUNGEON_MATCH = 9205;
        public const ushort CMD_CHALLENGEDUNGEON_RECEIVEFIRST = 9206;
        public const ushort CMD_CHALLENGEDUNGEON_QUICK = 9207;
        public const ushort CMD_CHALLENGEDUNGEON_SWEEP = 9208;
        /// <summary>
        /// The CMD_HEROSPIRIT_ codes take 9220 to 9226, then 9230 to 9237 for the PLAN_ codes.
        /// Values 9227 to 9229 are not used.
        /// </summary>
        public const ushort CMD_HEROSPIRIT_ACTIVE = 9220;
        public const ushort CMD_HEROSPIRIT_STAR = 9221;
        public const ushort CMD_HEROSPIRIT_WISH = 9222;
        public const ushort CMD_HEROSPIRIT_SKILL_AWAKE = 9223;
        public const ushort CMD_HEROSPIRIT_RESET = 9224;
        public const ushort CMD_HEROSPIRIT_RESET_CHAPTER = 9225;
        public const ushort CMD_HEROSPIRIT_DRAW = 9226;
        public const ushort CMD_HEROSPIRIT_PLAN_SWITCH = 9230;
        public const ushort CMD_HEROSPIRIT_PLAN_RENAME = 9231;
        public const ushort CMD_HEROSPIRIT_PLAN_ATTR_ORDER = 9232;
        public const ushort CMD_HEROSPIRIT_PLAN_ATTR_DISABLE = 9233;
        public const ushort CMD_HEROSPIRIT_PLAN_RESET = 9234;
        public const ushort CMD_HEROSPIRIT_PLAN_UPDATE = 9235;
        public const ushort CMD_HEROSPIRIT_PLAN_UPDATEALL = 9236;
        public const ushort CMD_HEROSPIRIT_PLAN_CHAPTERCONFIG = 9237;
        /// <summary>
        /// CMD_HOLYVAULT_ takes 9300 to 9306. CMD_AREA_GODFALL_ takes 9400 to 9406 but skips 9403.
        /// </summary>
        public const ushort CMD_HOLYVAULT_START_BATTLE = 9300;
        public const ushort CMD_HOLYVAULT_BALANCE_GAME = 9301;
        public const ushort CMD_HOLYVAULT_DRAW = 9302;
        public const ushort CMD_HOLYVAULT_BUYTIMES = 9303;
        public const ushort CMD_HOLYVAULT_UPGRADE_DRAW = 9304;
        public const ushort CMD_HOLYVAULT_BUY_ACHIEVE = 9305;
        public const ushort CMD_HOLYVAULT_JUMP = 9306;
        public const ushort CMD_AREA_GODFALL_SERVICE = 9400;
        public const ushort CMD_AREA_GODFALL_JOIN = 9401;
        public const ushort CMD_AREA_GODFALL_FAKE_JOIN = 9402;
        public const ushort CMD_AREA_GODFALL_DAILY_REWARD = 9404;
        public const ushort CMD_AREA_GODFALL_REACH_REWARD = 9405;
        public const ushort CMD_AREA_GODFALL_FIRST_TIP = 9406;
        /// <summary>
        /// CMD_DESTINYARENA_ takes 9450 and 9451. CMD_MAZE_ then runs from 9500 to 9518 without a
        /// gap.
        /// </summary>
        public const ushort CMD_DESTINYARENA_VIEW_TEAM = 9450;
        public const ushort CMD_DESTINYARENA_STARTBATTLE = 9451;
        public const ushort CMD_MAZE_START = 9500;
        public const ushort CMD_MAZE_MATCHTEAM = 9501;
        public const ushort CMD_MAZE_BATTLE = 9502;
        public const ushort CMD_MAZE_NULL_POINT = 9503;
        public const ushort CMD_MAZE_REWORD_POINT = 9504;
        public const ushort CMD_MAZE_HOSPITAL_POINT = 9505;
        public const ushort CMD_MAZE_SHOP_ENTER_EXIT = 9506;
        public const ushort CMD_MAZE_SHOP_BUY = 9507;
        public const ushort CMD_MAZE_PUB_POINT = 9508;
        public const ushort CMD_MAZE_PUB_GET = 9509;
        public const ushort CMD_MAZE_STOREY_REWARD = 9510;
        public const ushort CMD_MAZE_NEXT = 9511;
        public const ushort CMD_MAZE_SELECT_REMAINS = 9512;
        public const ushort CMD_MAZE_SELECT_REMAINS_POINT = 9513;
        public const ushort CMD_MAZE_HOSPITAL_TO_POINT = 9514;
        public const ushort CMD_MAZE_REVIVE = 9515;
        public const ushort CMD_MAZE_ASSISTANT = 9516;
        public const ushort CMD_MAZE_BATTLE_START = 9517;
        public const ushort CMD_MAZE_BATTLE_JUMP = 9518;
        /// <summary>
        /// The last blocks start at 9550, 9601, 9650 and 9680, and each counts up without gaps.
        /// CMD_JOBTRIAL_ takes 9650 to 9654 and CMD_VOIDCLASH_ takes 9680 to 9687.
        /// </summary>
        public const ushort CMD_WELCOMEBACK_FIRST_REWARD = 9550;
        public const ushort CMD_WELCOMEBACK_SIGN_REWARD = 9551;
        public const ushort CMD_WELCOMEBACK_DAILY_REWARD = 9552;
        public const ushort CMD_HEROCOMMENT_GET = 9601;
        public const ushort CMD_HEROCOMMENT_SCORE = 9602;
        public const ushort CMD_HEROCOMMENT_COMMENT = 9603;
        public const ushort CMD_HEROCOMMENT_GOOD = 9604;
        public const ushort CMD_JOBTRIAL_START_BATTLE = 9650;
        public const ushort CMD_JOBTRIAL_BATTLE_JUMP = 9651;
        public const ushort CMD_JOBTRIAL_BATTLE_OVER = 9652;
        public const ushort CMD_JOBTRIAL_BOX = 9653;
        public const ushort CMD_JOBTRIAL_START_BATTLE_AUTO = 9654;
        public const ushort CMD_VOIDCLASH_START_BATTLE = 9680;
        public const ushort CMD_VOIDCLASH_BATTLE_JUMP = 9681;
        public const ushort CMD_VOIDCLASH_BATTLE_OVER = 9682;
        public const ushort CMD_VOIDCLASH_SHOP = 9683;
        public const ushort CMD_VOIDCLASH_REWORE = 9684;
        public const ushort CMD_VOIDCLASH_LOOK_SCORE = 9685;
        public const ushort CMD_VOIDCLASH_LOOK_RESET = 9686;
        public const ushort CMD_VOIDCLASH_LOOK_AUTO = 9687;
        /// <summary>
        /// These are single service codes on round values, at 9800 and 9900. The three
        /// CMD_AREA_LUCKY_CODE_ codes follow at 9901 to 9903, and 9903 is the highest value in the
        /// class.
        /// </summary>
        public const ushort CMD_AREA_DEFAULT_SERVICE = 9800;
        public const ushort CMD_AREA_THEME_SERVICE = 9900;
        public const ushort CMD_AREA_LUCKY_CODE_EXCHANGE = 9901;
        public const ushort CMD_AREA_LUCKY_CODE_DISPLAY = 9902;
        public const ushort CMD_AREA_LUCKY_CODE_BOARD = 9903;
        /// <summary>
        /// The MSG_ family starts here, and its values can repeat request-code values. It runs from
        /// 500 to 518 without a gap, a range no request code uses. Its later groups at 1001 to 1006
        /// and 1200 to 1201 do reuse request values.
        /// </summary>
        public const ushort MSG_GM_COMMAND = 500; 
        public const ushort MSG_SHOW_CONFIRM = 501; 
        public const ushort MSG_SHOW_OPTION = 502; 
        public const ushort MSG_SHOW_NOTICE = 503; 
        public const ushort MSG_PUSH_RECORD_VERSION = 504; 
        public const ushort MSG_PUSH_SERVER_ACHIEVE = 505; 
        public const ushort MSG_PUSH_SERVER_ACHIEVE_VERSION = 506; 
        public const ushort MSG_PUSH_NEW_ORDERS = 507; 
        public const ushort MSG_PUSH_CHAT_MESSAGE = 508; 
        public const ushort MSG_PUSH_APP_VERSION = 509; 
        public const ushort MSG_REGION_REFRESH = 510; 
        public const ushort MSG_GODREGION_REQUEST = 511; 
        public const ushort MSG_PUSH_VIP_JOIN = 512;
        public const ushort MSG_PUSH_BULLET_CHAT_MESSAGE = 513;
        public const ushort MSG_PUSH_ZONECUP_VOTE = 514;
        public const ushort MSG_WORLD_LOAD_DATA = 515;
        public const ushort MSG_WORLD_SYNC_DATA = 516;
        public const ushort MSG_PUSH_ZONELEGIONCUP_VOTE = 517;
        public const ushort MSG_PUSH_MAIL_DELETED = 518;
        /// <summary>
        /// The MSG_LEGION_ codes take 1001 to 1006. Of these, 1002, 1004 and 1006 are also
        /// BUY_GOLD, UNLOCK and TUTORIAL_DONE. Code that receives one of these numbers has to know
        /// which family it belongs to before it picks GetMSG or GetCMD.
        /// </summary>
        public const ushort MSG_LEGION_LOAD_DATA = 1001; 
        public const ushort MSG_LEGION_SYNC_DATA = 1002; 
        public const ushort MSG_LEGION_SYNC_ACTION = 1003; 
        public const ushort MSG_LEGION_QUIT = 1004; 
        public const ushort MSG_LEGION_RECORD_VERSION = 1005;
        public const ushort MSG_LEGION_WILDROAD_UPDATE = 1006;
        /// <summary>
        /// The MSG_FRIEND_ codes take 1101 to 1104. No request code uses these values.
        /// </summary>
        public const ushort MSG_FRIEND_APPLY = 1101; 
        public const ushort MSG_FRIEND_BIND = 1102; 
        public const ushort MSG_FRIEND_CHAT = 1103;
        public const ushort MSG_FRIEND_CHAT_VERSION = 1104;
        /// <summary>
        /// MSG_PUSH_RED_PACKET is 1200, which no request code uses. MSG_PUSH_RED_PACKET_ENTER is
        /// 1201, which is also PLAYER_QUERY_INFO.
        /// </summary>
        public const ushort MSG_PUSH_RED_PACKET = 1200;
        public const ushort MSG_PUSH_RED_PACKET_ENTER = 1201;

        //CMD名称表
        private static Dictionary<ushort, string> s_Msg2Names = new Dictionary<ushort, string>();
        /// <summary>
        /// Both name tables are keyed by the raw ushort code and use the default equality comparer,
        /// so a lookup matches on the numeric value alone. The two families are kept in separate
        /// tables because a single ushort-keyed table could hold only one name for a shared value
        /// such as 1002. Both fields are created empty when the type is initialized, and both are
        /// shared by every caller in the process.
        /// </summary>
        private static Dictionary<ushort, string> s_Cmd2Names = new Dictionary<ushort, string>();

        /// <summary>
        /// Resolves a request code to a name through s_Cmd2Names only, so it never returns a name
        /// from the MSG_ family. For 1201, it returns the s_Cmd2Names entry if there is one, and
        /// otherwise "1201". It does not throw for an unknown code.
        /// </summary>
        public static string GetCMD(ushort msgId)
        {
            string name;
            // TryGetValue does a single lookup and reports whether the key was found, without
            // throwing. Reading through the indexer would raise KeyNotFoundException for any code
            // that has no table entry.
            if (!s_Cmd2Names.TryGetValue(msgId, out name))
            {
                // For a code with no entry, the result is the plain decimal form of the ushort. A
                // ushort has no sign, so 0 gives "0" and 65535 gives "65535". The caller still
                // gets a usable string for every possible code.
                return msgId.ToString();
            }

            // Returns the stored name exactly as it is in the table, with no trimming or
            // formatting.
            return name;
        }

        /// <summary>
        /// Mirrors GetCMD but reads s_Msg2Names, so the same number can resolve differently in the
        /// two methods. For 1002, GetMSG uses the MSG_ table entry and GetCMD uses the request
        /// table entry. When either table has no entry, the result is "1002".
        /// </summary>
        public static string GetMSG(ushort msgId)
        {
            string name;
            // A single lookup without throwing, as in GetCMD; a code absent from s_Msg2Names takes
            // the fallback branch instead of raising an exception.
            if (!s_Msg2Names.TryGetValue(msgId, out name))
            {
                // The fallback is the same decimal-digit string as in GetCMD. Because of this, the
                // output alone cannot tell a caller which family a numeric result came from.
                return msgId.ToString();
            }

            // Returns the MSG_ table's stored name exactly as it is, even when s_Cmd2Names holds a
            // different name for the same value.
            return name;
        }

        
    }
}
