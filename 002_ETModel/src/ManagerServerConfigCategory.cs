/*
 * Loads manager server configs. Every other server registers with one manager during Bind, and the
 * manager indexes them by AppId, by AppType and, for game servers, by DistId. A manager is its own
 * Mongo server with a Connection string. It must have Redis entries of type Global and Dist, or
 * initialization throws.
 */
using System.Collections.Generic;
using System.Linq;

namespace ETModel
{
    public class ManagerServerConfigCategory : AServerConfigCategory<ManagerServerConfig>
    {
        public static ManagerServerConfigCategory Instance;

        public override AppType AppType => AppType.ManagerServer;

        public override void Initialize()
        {
            base.Initialize();
            Instance = this;
        }
    }

    public class ManagerServerConfig : AServerConfig, IMongoServer
    {
        /// <summary>
        /// 沿用下来的内部数据，严禁外部访问修改
        /// </summary>
        public readonly Dictionary<int, AServerConfig> Servers = new();
        private readonly Dictionary<AppType, List<AServerConfig>> m_Type2Servers = new();
        private readonly Dictionary<int, GameServerConfig> m_Dists = new();

        public override ManagerServerConfig ManagerServer => this;
        public override IMongoServer MongoServer => this;

        public string ConnectString { get; protected set; }

        protected override void OnInitialized()
        {
            ConnectString = DB.QueryString("Connection");
            if (!this.Redis.ContainsKey("Global"))
            {
                var config = SingleComponent<ServerConfigComponent>.Instance.GetRedis("Global")
                        ?? throw new System.Exception($"Lack redis({"Global"}) config of {this.AppType}.");
                this.Redis.Add(config.Type, config);
            }
            if (!this.Redis.ContainsKey("Dist"))
            {
                var config = SingleComponent<ServerConfigComponent>.Instance.GetRedis("Dist")
                        ?? throw new System.Exception($"Lack redis({"Dist"}) config of f {this.AppType}.");
                this.Redis.Add(config.Type, config);
            }
        }

        /// <summary>
        /// AppId and, for game servers, DistId must be unique among the servers on this manager,
        /// since Dictionary.Add throws on a repeat. The manager itself is also added, through
        /// AServerConfig.Bind.
        /// </summary>
        public void Add(AServerConfig config)
        {
            Servers.Add(config.AppId, config);
            CollectionHelper.Add(m_Type2Servers, config.AppType, config);

            if (config is GameServerConfig server)
            {
                m_Dists.Add(server.DistId, server);
            }
        }

        public AServerConfig Get(int appId)
        {
            // Returns null for an unknown AppId.
            return Servers.TryGetValue(appId, out var server) ? server : null;
        }

        /// <summary>
        /// 批量处理
        /// </summary>
        public List<AServerConfig> GetAll(bool self = true)
        {
            // Copies the values, so the caller may change the list; with self false, the manager's
            // own entry is removed from the copy.
            var result = Servers.Values.ToList();
            if (!self)
            {
                result.Remove(this);
            }
            return result;
        }

        /// <summary>
        /// Lazy counterpart of GetAll that yields straight from Servers, so Servers must not change
        /// while the caller enumerates.
        /// </summary>
        public IEnumerable<AServerConfig> AsEnumerable(bool self = true)
        {
            if (self)
            {
                foreach (var server in Servers.Values)
                {
                    yield return server;
                }
            }
            else
            {
                foreach (var server in Servers.Values)
                {
                    if (server != this)
                    {
                        yield return server;
                    }
                }
            }
        }

        public GameServerConfig GetDist(int distId)
        {
            return CollectionHelper.GetValue(m_Dists, distId);
        }

        public List<GameServerConfig> GetAllDists()
        {
            // Builds a new list on each call.
            return m_Dists.Values.ToList();
        }

        public List<AServerConfig> GetServers(AppType type)
        {
            return CollectionHelper.Get(m_Type2Servers, type);
        }
    }
}
