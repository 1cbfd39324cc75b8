using System;

namespace ETModel
{
    /// <summary>
    /// Each role holds one bit, so a process can combine roles with the | operator and test them
    /// with HasFlag.
    /// </summary>
    [Flags]
    public enum AppType
    {
        None = 0,
        ManagerServer = 1,
        AccountServer = 1 << 1,
        CenterServer = 1 << 2,
        ProxyServer = 1 << 3,
        DistServer = 1 << 4,
        MongoServer = 1 << 5,
        ChargeServer = 1 << 6,
        LoginServer = 1 << 7,
        GameServer = 1 << 8,
        CrossServer = 1 << 9,
        BattleServer = 1 << 10,
        RegionServer = 1 << 11,

        LocationServer = 1 << 25,
        BenchmarkWebsocketServer = 1 << 26,
        BenchmarkWebsocketClient = 1 << 27,
        Robot = 1 << 28,
        Benchmark = 1 << 29,
        ClientH = 1 << 30,
        /// <summary>
        /// 1 &lt;&lt; 31 sets the int sign bit, so this value is negative (-2147483648). Ordering
        /// comparisons place it below every other role.
        /// </summary>
        ClientM = 1 << 31,

        /// <summary>
        /// This is a combination of roles, not one role; use HasFlag or a nonzero &amp; test rather
        /// than ==.
        /// </summary>
        IMongoServer = ManagerServer | MongoServer | ChargeServer,

        /// <summary>
        /// This covers bits 0 to 11 only; the location, benchmark, robot and client roles are
        /// outside it.
        /// </summary>
        AllServer = ManagerServer | AccountServer | CenterServer | ProxyServer | DistServer | MongoServer | ChargeServer | LoginServer | GameServer | CrossServer | BattleServer | RegionServer,

        /// <summary>
        /// This is a combination of three roles: Game, Cross and Region.
        /// </summary>
        LogicServer = GameServer | CrossServer | RegionServer,

        // Short names of the single roles, as Program.cs and the hotfix code test them.
        Manager = ManagerServer,
        Account = AccountServer,
        Center = CenterServer,
        Dist = DistServer,
        Mongo = MongoServer,
        Charge = ChargeServer,
        Login = LoginServer,
        Game = GameServer,
        Cross = CrossServer,
        Battle = BattleServer,
        Region = RegionServer,
        // The game server: client gate (C2G handlers), role/realm admin operations, legion and red
        // packet upkeep, cup ranks, analytics tasks, payment-side (P2G) commands, its config tables.
        Gate = GameServer,
        Realm = GameServer,
        RealmServer = GameServer,
        PublicServer = GameServer,
        Cup = GameServer,
        ExistService = GameServer,
        HA = GameServer,
        Parallel = GameServer,
        GameSvr = GameServer,
        Server = GameServer,
        Main = GameServer,
        GateM = GameServer,
        // The cross server: zone handlers, zone daily events and zone rank settlement.
        Zone = CrossServer,
        ZoneInit = CrossServer,
        RankServer = CrossServer,
        // The region server: area handlers and area play-service proxies, and the region Redis.
        Area = RegionServer,
        Gameplay = RegionServer,
        OuterServer = RegionServer,
        // The login server (client login, the 4000 block); the center server (data-center requests);
        // the mongo server (DB requests); the charge server (rebate, 5005); the manager's config.
        LoginRealm = LoginServer,
        Global = LoginServer,
        DataCenter = CenterServer,
        DB = MongoServer,
        AccountR = ChargeServer,
        ManagerM = ManagerServer,
        // Config tables for every server role.
        All = AllServer,
        // Config tables for client and tool builds only; no server role loads them.
        Client = ClientH,
        GameTool = ClientH,
        LogTest = ClientH,
        DemoM = ClientM,
        // Every role but the game server, and the roles that keep the white and black lists.
        NonGame = AllServer & ~GameServer,
        PartitionComponents = DistServer | LoginServer,
    }
}
