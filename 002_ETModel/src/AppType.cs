/*
 * Each server or tool role is one bit of a flags enum, so one value can name several roles at
 * once. Composite members combine the bits, and a test such as (type & LogicServer) != 0 checks
 * whether any of those roles is set.
 */
using System;

namespace ETModel
{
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

        /// <summary>
        /// Tool and client roles use bits 25 to 31, so bits 12 to 24 stay unused between them and
        /// the server roles.
        /// </summary>
        LocationServer = 1 << 25,
        BenchmarkWebsocketServer = 1 << 26,
        BenchmarkWebsocketClient = 1 << 27,
        Robot = 1 << 28,
        Benchmark = 1 << 29,
        ClientH = 1 << 30,
        ClientM = 1 << 31,

        /// <summary>
        /// Bits 0, 5 and 6: 1 | 32 | 64 = 97.
        /// </summary>
        IMongoServer = ManagerServer | MongoServer | ChargeServer,

        /// <summary>
        /// All twelve server roles, bits 0 through 11, so the value is 4095.
        /// </summary>
        AllServer = ManagerServer | AccountServer | CenterServer | ProxyServer | DistServer | MongoServer | ChargeServer | LoginServer | GameServer | CrossServer | BattleServer | RegionServer,

        /// <summary>
        /// Bits 8, 9 and 11: 256 | 512 | 2048 = 2816.
        /// </summary>
        LogicServer = GameServer | CrossServer | RegionServer,
    }
}
