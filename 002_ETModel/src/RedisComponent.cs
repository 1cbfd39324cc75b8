/*
 * Sets up the Redis layer and defines how its keys are named. When the singleton RedisComponent
 * wakes, its system walks App.Redis and passes each key/value pair to Redis.Register. Disposing
 * the component runs the base teardown and then Redis.Cleanup, so registration and cleanup follow
 * the component's lifetime. RedisConfig holds the settings for one connection, defines identity by
 * host, port and database number, and picks a pool size through a three-step fallback. RedisConst
 * gathers the key fragments and the helpers that join them with a colon into full keys.
 */
using System;
using System.Net.Sockets;

namespace ETModel
{
    [ObjectSystem]
    public class RedisComponentSystem : AwakeSystem<RedisComponent>
    {
        public override void Awake(RedisComponent self)
        {
            LoadRedis(self);
        }

        /// <summary>
        /// Registers every entry of App.Redis in enumeration order. An empty App.Redis registers
        /// nothing, and Awake still completes normally. What a repeated key does depends on
        /// Redis.Register.
        /// </summary>
        private void LoadRedis(RedisComponent self)
        {
            foreach (var kv in App.Redis)
            {
                Redis.Register(kv.Key, kv.Value);
            }
        }
    }

    /// <summary>
    /// Singleton holder whose only behavior of its own is teardown; Redis.Cleanup undoes the
    /// registrations made in Awake.
    /// </summary>
    public class RedisComponent : SingleComponent<RedisComponent>
    {
        protected override void OnDisposed()
        {
            // The base teardown runs first and Redis.Cleanup second, so the shared Redis state is
            // released after the component's own disposal steps.
            base.OnDisposed();
            Redis.Cleanup();
        }
    }

    /// <summary>
    /// Settings for one Redis connection. Type selects a default pool size, and a PoolSize of zero
    /// or less counts as "not set" for GetPoolSize.
    /// </summary>
    public class RedisConfig
    {
        public string Type;
        public string Host;
        public int Port;
        public int DbNo;
        public string Password;
        public int PoolSize;

        /// <summary>
        /// Identity covers only Host, Port and DbNo. Two configs that differ only in Type, Password
        /// or PoolSize compare equal, so they count as the same entry when used as dictionary keys
        /// or in set lookups.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is RedisConfig))
                return false;
            var target = (RedisConfig)obj;
            return Host == target.Host && Port == target.Port && DbNo == target.DbNo;
        }

        /// <summary>
        /// Hashes the same three fields that Equals compares, which keeps equal configs in the same
        /// bucket. Because XOR ignores order, Port 1 with DbNo 2 and Port 2 with DbNo 1 hash alike;
        /// that is allowed, since Equals still tells them apart.
        /// </summary>
        public override int GetHashCode()
        {
            return Host.GetHashCode() ^ Port.GetHashCode() ^ DbNo.GetHashCode();
        }

        /// <summary>
        /// Renders as Password@Host:Port#DbNo. For example, Host "h1", Port 6379 and DbNo 2 give
        /// h1:6379#2 after the @.
        /// </summary>
        public override string ToString()
        {
            return $"{Password}@{Host}:{Port}#{DbNo}";
        }

        /// <summary>
        /// Resolves the pool size in this order: this config's PoolSize if positive, else
        /// App.Options.RedisPoolSize if positive, else a default by Type. Example: PoolSize 0,
        /// option 0 and Type "Cross" give 128, while PoolSize 40 gives 40 whatever the option
        /// holds.
        /// </summary>
        public int GetPoolSize()
        {
            if (this.PoolSize > 0)
                return PoolSize;
            var poolsize = App.Options.RedisPoolSize;
            if (poolsize > 0)
                return poolsize;

            // Common and User give 150; Dist, Login and Global give 256; Cross gives 128. Account,
            // Region, any other string and a null Type fall to the default of 100. The match is
            // case-sensitive, so "cross" also gets 100.
            switch (Type)
            {
                case RedisConst.DB_TYPE_COMMON:
                case RedisConst.DB_TYPE_USER:
                    poolsize = 150;
                    break;
                case RedisConst.DB_TYPE_DIST:
                case RedisConst.DB_TYPE_LOGIN:
                case RedisConst.DB_TYPE_GLOBAL:
                    poolsize = 256;
                    break;
                case RedisConst.DB_TYPE_CROSS:
                    poolsize = 128;
                    break;
                default:
                    poolsize = 100;
                    break;
            }
            return poolsize;
        }
    }

    /// <summary>
    /// Key fragments and key builders. A full key is a fragment joined with ':' (the same character
    /// as KEY_SEPARATOR) to an object id, dist id, zone id or push type.
    /// </summary>
    public class RedisConst
    {
        public const string DB_TYPE_GLOBAL = "Global";
        public const string DB_TYPE_DIST = "Dist";
        public const string DB_TYPE_ACCOUNT = "Account";
        public const string DB_TYPE_LOGIN = "Login";
        public const string DB_TYPE_CROSS = "Cross";
        public const string DB_TYPE_REGION = "Region";
        public const string DB_TYPE_COMMON = "Common";
        public const string DB_TYPE_USER = "User";

        public const string KEY_TRASH = ":trash";
        public const char KEY_SEPARATOR = ':';
        public const string KEY_NAME2GUID = "name2guid";
        public const string KEY_GUID2NAME = "guid2name";
        public const string KEY_LEGION2GUID = "legion2guid";
        public const string KEY_GUID2LEGION = "guid2legion";
        public const string KEY_SER_CACHE_PROFILE = "scp";

        public const string KEY_MAIL = "m";
        //-------------------------------------user
        public const string KEY_USER_SERPROFILE = "sp";
        public const string KEY_USER_FIGURE = "fi";
        public const string KEY_USER_PROFILE = "profile";
        public const string KEY_USER_DAILY = "daily";
        public const string KEY_USER_WEEKLY = "weekly";
        public const string KEY_USER_MONTHLY = "monthly";
        public const string KEY_USER_RECORD = "recordp";
        public const string KEY_USER_DAILY_RECORD = "recordd";
        public const string KEY_USER_WEEKLY_RECORD = "recordw";
        public const string KEY_USER_EXPLORE = "explore";
        public const string KEY_USER_TASK = "task";
        public const string KEY_USER_MAGICMINE = "mmine";
        public const string KEY_USER_LADDER = "ladder";
        public const string KEY_USER_ARENA = "arena";
        public const string KEY_USER_PROFIT = "profit";
        public const string KEY_USER_REWARDBOARD = "rboard";
        public const string KEY_USER_COLLECTION = "collections";
        public const string KEY_USER_EQUIP = "equips";
        public const string KEY_USER_HEROEQUIP = "hequips";
        public const string KEY_USER_EMBLEM = "emblems";
        public const string KEY_USER_LODE = "lode";
        public const string KEY_USER_ITEM = "items";
        public const string KEY_USER_TEAM = "teams";
        public const string KEY_USER_UNIT = "units";
        public const string KEY_USER_SECRETMAP = "smap";
        public const string KEY_USER_SECRETMAP_NODE = "smapnode";
        public const string KEY_USER_SECRETMAP_ASSIGN = "smapassign";
        public const string KEY_USER_SHOP = "shops";
        public const string KEY_USER_ACTIVITY = "activity";
        public const string KEY_USER_THEME = "theme";
        public const string KEY_USER_GIFTPACK = "gpack";
        public const string KEY_USER_CHARGE = "charge";
        public const string KEY_USER_ORDER = "order";
        public const string KEY_USER_SHAPES = "shapes";
        public const string KEY_USER_DRAW = "draw";
        public const string KEY_USER_HOLY_ITEM = "holy";
        public const string KEY_USER_RELIC = "relic";
        public const string KEY_USER_LEGION = "leg";
        public const string KEY_USER_FRIEND = "fri";
        public const string KEY_USER_THRONE = "throne";
        public const string KEY_USER_TRIAL = "trial";
        public const string KEY_USER_TRIAL_NODE = "trialnode";
        public const string KEY_USER_ZODIAC = "zodiac";
        public const string KEY_USER_POWERCHIP = "powerchip";
        public const string KEY_USER_SPECIAL_UNIT = "sunits";
        public const string KEY_USER_APPELLATION = "title";
        //群雄共鸣
        public const string KEY_USER_RESONANCE = "resonance";
        public const string KEY_USER_HOOKBATTLE = "bhook";
        public const string KEY_USER_DIAMONDADV = "diamonad";
        public const string KEY_USER_CASTLEPEAK = "castlepeak";
       
        public const string KEY_USER_ZONEDAN = "zonedan";
        public const string KEY_USER_ZONECUP = "zonecup";
        public const string KEY_USER_CASTLETRAINCAMP = "traincamp";
        public const string KEY_USER_TOHNE = "tohno";
        public const string KEY_USER_HOMEGUARD = "homeguard";

        public const string KEY_USER_DICEMAP = "dice";
        public const string KEY_USER_DICEMAP_NODE = "dicenode";
        public const string KEY_USER_TRIALTOWER = "trialtower";
        public const string KEY_USER_DAILYBOSS = "dailyboss";
        public const string KEY_USER_GLORYJOURNEY = "gloryjourney";
        public const string KEY_USER_GLORYJOURNEY_NODE = "gjnode";
        public const string KEY_USER_ABYSS = "abyss";
        public const string KEY_USER_CHALLENGEDUNGEON = "challengedg";

        public const string KEY_USER_ENGINETALENT = "enginetalent";

        public const string KEY_USER_HEROPOETRY = "heropoetry";
        public const string KEY_USER_ZONELEGIONCUP = "zonelegioncup";
        public const string KEY_USER_DRONE = "drone";

        public const string KEY_USER_FISHING = "fishing";
        public const string KEY_USER_FISHS = "fishs";
        public const string KEY_USER_HOLYVAULT = "holyvault";
        public const string KEY_USER_HEROSPIRITINFO = "herospiritinfo";
        public const string KEY_USER_HEROSPIRIT = "herospirit";
        public const string KEY_USER_GODFALL = "godfall";
        public const string KEY_USER_MAZE = "maze";
        public const string KEY_USER_MAZE_NODE = "mazenodes";
        public const string KEY_USER_HEROCOMMENT = "herocomment";
        public const string KEY_USER_COLLECTIONSTELE = "collectionst";
        public const string KEY_USER_JOBTRIAL = "jobtrial";
        public const string KEY_USER_ORIGINALTAR = "originaltar";

        /// <summary>
        /// The user fragments that form one batch. GenerateKey(RoleAutoLoadKeys, id) turns all of
        /// them into full keys in a single call, in this order. KEY_USER_ARENA and KEY_USER_ORDER
        /// are defined above but not listed here, so code driven by this array passes over them; a
        /// new user fragment must be added here to join the batch.
        /// </summary>
        public static string[] RoleAutoLoadKeys = new string[]{
            KEY_USER_SERPROFILE,
            KEY_USER_FIGURE,
            KEY_USER_PROFILE,
            KEY_USER_DAILY,
            KEY_USER_WEEKLY,
            KEY_USER_MONTHLY,
            KEY_USER_RECORD,
            KEY_USER_DAILY_RECORD,
            KEY_USER_WEEKLY_RECORD,
            KEY_USER_EXPLORE,
            KEY_USER_TASK,
            KEY_USER_MAGICMINE,
            KEY_USER_LADDER,
            KEY_USER_PROFIT,
            KEY_USER_REWARDBOARD,
            KEY_USER_COLLECTION,
            KEY_USER_EQUIP,
            KEY_USER_HEROEQUIP,
            KEY_USER_EMBLEM,
            KEY_USER_ITEM,
            KEY_USER_TEAM,
            KEY_USER_UNIT,
            KEY_USER_SECRETMAP,
            KEY_USER_SECRETMAP_NODE,
            KEY_USER_SECRETMAP_ASSIGN,
            KEY_USER_SHAPES,
            KEY_USER_SHOP,
            KEY_USER_CHARGE,
            KEY_USER_ACTIVITY,
            KEY_USER_THEME,
            KEY_USER_GIFTPACK,
            KEY_USER_RESONANCE,
            KEY_USER_DRAW,
            KEY_USER_HOLY_ITEM,
            KEY_USER_RELIC,
            KEY_USER_LEGION,
            KEY_USER_FRIEND,
            KEY_USER_LODE,
            KEY_USER_THRONE,
            KEY_USER_TRIAL,
            KEY_USER_TRIAL_NODE,
            KEY_USER_ZODIAC,
            KEY_USER_POWERCHIP,
            KEY_USER_SPECIAL_UNIT,
            KEY_USER_FISHS,
            KEY_USER_FISHING,
            KEY_USER_HOLYVAULT,
            KEY_USER_HEROSPIRITINFO,
            KEY_USER_HEROSPIRIT,
            KEY_USER_COLLECTIONSTELE,
            KEY_USER_GODFALL,
            KEY_USER_MAZE,
          
            KEY_USER_HOOKBATTLE,
            KEY_USER_APPELLATION,
            KEY_USER_DIAMONDADV,
            KEY_USER_CASTLEPEAK,
            KEY_USER_ZONEDAN,
            KEY_USER_ZONECUP,
            KEY_USER_CASTLETRAINCAMP,
            KEY_USER_TOHNE,
            KEY_USER_HOMEGUARD,

            KEY_USER_DICEMAP,
            KEY_USER_DICEMAP_NODE,
            KEY_USER_TRIALTOWER,
            KEY_USER_DAILYBOSS,
            KEY_USER_GLORYJOURNEY,
            KEY_USER_GLORYJOURNEY_NODE,
            KEY_USER_ABYSS,
            KEY_USER_CHALLENGEDUNGEON,

            KEY_USER_ENGINETALENT,
            KEY_USER_HEROPOETRY,
            KEY_USER_ZONELEGIONCUP,
            KEY_USER_DRONE,
            KEY_USER_MAZE_NODE,
            KEY_USER_HEROCOMMENT,
            KEY_USER_JOBTRIAL,
            KEY_USER_ORIGINALTAR
        };

        /// <summary>
        /// User fragments excluded from export. KEY_USER_SERPROFILE is both in RoleAutoLoadKeys and
        /// in this set, so being in one list says nothing about the other.
        /// </summary>
        public static System.Collections.Generic.HashSet<string> NoExportKeys = new System.Collections.Generic.HashSet<string>()
        {
            KEY_USER_SERPROFILE,
        };

        /// <summary>
        /// Fragments with a c prefix, kept apart from the user and legion data fragments. None of
        /// them appears in RoleAutoLoadKeys or LegionAutoLoadKeys.
        /// </summary>
        public const string KEY_USER_CLIENT_PROFILE = "cprofile";
        public const string KEY_USER_CLIENT_MAIL = "cmail";
        public const string KEY_USER_CLIENT_DAILY = "cdaily";
        public const string KEY_USER_CLIENT_CHAT_VERSION = "cchatver";
        public const string KEY_USER_CLIENT_LADDER_RECORD = "cladder";
        public const string KEY_USER_CLIENT_NORMAL_RECORD = "cnormal";
        public const string KEY_USER_CLIENT_TOWER_RECORD = "ctower";
        public const string KEY_USER_CLIENT_RACETOWER_RECORD = "crtower";
        public const string KEY_USER_CLIENT_SERVER_ACHIEVE = "csachieve";
        public const string KEY_USER_CLIENT_SERVER_WORSHIP = "csworship";
        public const string KEY_USER_CLIENT_REMNANT_RECORD = "csremdraw";
        public const string KEY_USER_CLIENT_WISHDRAW_RECORD = "cswishdraw";
        public const string KEY_USER_CLIENT_WISHDRAW2_RECORD = "cswishdraw2";
        public const string KEY_USER_CLIENT_WISHDRAW3_RECORD = "cswishdraw3";
        public const string KEY_USER_CLIENT_CASTLEPEAK_RECORD = "ccsatlepeak";
        public const string KEY_USER_CLIENT_SHAPEDRAW_RECORD = "cshapedraw";
        public const string KEY_USER_CLIENT_THRONEDRAW_RECORD = "cthronedraw";
        public const string KEY_USER_CLIENT_ZONEDAN_RECORD = "czonedan";
        public const string KEY_USER_CLIENT_ZONECUP_RECORD = "czonecup";
        public const string KEY_USER_CLIENT_RALLYMATCH_RECORD = "crlmat";
        public const string KEY_USER_CLIENT_CASTLETRAINCAMP_RECORD = "ctraincamp";
        public const string KEY_USER_CLIENT_CASTLETRAINCAMP_DRAWLOW_RECORD = "ctraincampdrawlow";
        public const string KEY_USER_CLIENT_CASTLETRAINCAMP_DRAWHIGHT_RECORD = "ctraincampdrawhight";
        public const string KEY_USER_CLIENT_GODREGION_RECORD = "cgodregion";
        public const string KEY_USER_CLIENT_TRIAL_TOWER_S_RECORD = "ctrtosing";
        public const string KEY_USER_CLIENT_TRIAL_TOWER_A_RECORD = "ctrtoall";
        public const string KEY_USER_CLIENT_HOLYVAULT_DRAW_RECORD = "cholyvaultdraw";
        public const string KEY_USER_CLIENT_AREAGODFALL_RECORD = "careagodfall";
        public const string KEY_LEGION_CLIENT_PROFILE = "clprofile";
        public const string KEY_LEGION_CLIENT_DAILY = "cldaily";
        public const string KEY_LEGION_CLIENT_NEWS_RECORD = "clnews";
        public const string KEY_LEGION_CLIENT_AIDLOG_RECORD = "claidlog";
        public const string KEY_LEGION_CLIENT_WARLOG_RECORD = "clwarlog";
        public const string KEY_LEGION_CLIENT_WILD_ROAR_ITEM_LOG = "cwildroar";
        public const string KEY_LEGION_LOG_VERSION = "log";


        /// <summary>
        /// KEY_LEGION_MEMBERS has the same value "m" as KEY_MAIL, so the two cannot be told apart
        /// by their value alone.
        /// </summary>
        public const string KEY_LEGION_PROFILE = "p";
        public const string KEY_LEGION_MEMBERS = "m";
        public const string KEY_LEGION_APPLICANTS = "a";
        public const string KEY_LEGION_BOSS = "b";
        public const string KEY_LEGION_BOSS_RANKS = "rank";
        public const string KEY_LEGION_BOSS_RANK = "boss";
        public const string KEY_LEGION_DAILY = "d";
        public const string KEY_LEGION_WEEKLY = "w";
        public const string KEY_LEGION_TREASURES = "t";
        public const string KEY_LEGION_AIDS = "aid";
        public const string KEY_LEGION_BATTLE_INFO = "bi";
        public const string KEY_LEGION_POINTS = "points";
        public const string KEY_LEGION_CUP_INFO = "ci";
        public const string KEY_LEGION_WILD_ROAR_INFO = "wild";
        public const string KEY_LEGION_REDPACKETS = "redpackets";
        public const string KEY_LEGION_BARGAIN_INFO = "bargain";

        /// <summary>
        /// The batch of legion fragments, used the same way as RoleAutoLoadKeys.
        /// KEY_LEGION_BOSS_RANKS, KEY_LEGION_BOSS_RANK, KEY_LEGION_TREASURES and
        /// KEY_LEGION_LOG_VERSION are defined but not listed.
        /// </summary>
        public static string[] LegionAutoLoadKeys = new string[]{
            KEY_LEGION_PROFILE,
            KEY_LEGION_DAILY,
            KEY_LEGION_WEEKLY,
            KEY_LEGION_MEMBERS,
            KEY_LEGION_APPLICANTS,
            KEY_LEGION_BOSS,
            KEY_LEGION_AIDS,
            KEY_LEGION_BATTLE_INFO,
            KEY_LEGION_POINTS,
            KEY_LEGION_CUP_INFO,
            KEY_LEGION_WILD_ROAR_INFO,
            KEY_LEGION_REDPACKETS,
            KEY_LEGION_BARGAIN_INFO,
        };

        /// <summary>
        /// Legion fragments excluded from export. KEY_LEGION_LOG_VERSION is in this set even though
        /// it is not in LegionAutoLoadKeys.
        /// </summary>
        public static System.Collections.Generic.HashSet<string> LegionNoExportKeys = new System.Collections.Generic.HashSet<string>()
        {
            KEY_LEGION_LOG_VERSION,
        };

        /// <summary>
        /// Builds one key per domain fragment by appending ':' and objectKey, keeping list order.
        /// Example: ["profile","daily"] with "1001" gives ["profile:1001","daily:1001"], and an
        /// empty list gives an empty array. The array is sized from Count before the loop, so the
        /// list must not change while the loop runs.
        /// </summary>
        public static string[] GenerateKey(System.Collections.Generic.List<string> domainKeys, string objectKey)
        {
            string[] result = new string[domainKeys.Count];
            var count = 0;
            foreach (var key in domainKeys)
            {
                result[count++] = key + ":" + objectKey;
            }
            return result;
        }
        /// <summary>
        /// Array form of the same join. It returns an array of the same length and order as
        /// domainKeys, with one full key per entry.
        /// </summary>
        public static string[] GenerateKey(string[] domainKeys, string objectKey)
        {
            string[] result = new string[domainKeys.Length];
            var count = 0;
            foreach (var key in domainKeys)
            {
                result[count++] = key + ":" + objectKey;
            }
            return result;
        }
        /// <summary>
        /// Single-key join; for example, ("name2guid", "abc") gives "name2guid:abc".
        /// </summary>
        public static string GenerateKey(string domainKey, string objectKey)
        {
            return domainKey + ":" + objectKey;
        }
        /// <summary>
        /// Without an id, the dist id is read from App.DistIdStr at call time. All three overloads
        /// end in key:distId, so DIST_KEY("k", 7) and DIST_KEY("k", "7") both give "k:7".
        /// </summary>
        public static string DIST_KEY(string key) { return DIST_KEY(key, App.DistIdStr); }
        public static string DIST_KEY(string key, int distId) => DIST_KEY(key, distId.ToString());
        public static string DIST_KEY(string key, string distId) => $"{key}:{distId}";
        /// <summary>
        /// ZONE_KEY and PUSH_KEY use the same key:number form. ZONE_KEY("k", 5), PUSH_KEY("k", 5)
        /// and DIST_KEY("k", 5) are therefore identical strings, and only the key fragment keeps
        /// them apart.
        /// </summary>
        public static string ZONE_KEY(string key, int zoneId) => $"{key}:{zoneId}";
        public static string PUSH_KEY(string key, int type) => $"{key}:{type}";
    }
}
