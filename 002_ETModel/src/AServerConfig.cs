/*
 * Holds one server's settings, read from a DData row, and later links that server to the other
 * servers it depends on. Initialize must run first. It reads ids, endpoints and Redis entries,
 * then calls OnInitialized so subclasses can read their own columns or add required Redis entries.
 * Bind runs later, once the categories it uses have set their static Instance. It resolves the
 * manager, center, proxy and Mongo servers by configured id, falling back to Select(Id) or a
 * default. Subclasses override the server-role properties to return themselves, and Bind uses that
 * to skip looking up a role the config already fills.
 */
using System.Collections.Generic;
using System.Net;

namespace ETModel
{
    public class AServerConfig
    {
        protected DData DB;
        protected AServerConfigCategory m_Category;

        /// <summary>
        /// The first config in its category (Index 0) counts as master; subclasses may override
        /// this.
        /// </summary>
        public virtual bool IsMaster => Index == 0;

        public AppType AppType => m_Category.AppType;

        public int Index { get; protected set; }

        public int Id { get; protected set; }

        public int AppId { get; protected set; }

        public string AppIdStr { get; protected set; }

        public string Name { get; protected set; }

        public string OuterAddress { get; protected set; }

        public IPEndPoint InnerIPPort { get; protected set; }

        public string InnerAddress { get; protected set; }

        public IPEndPoint OuterBindEP { get; protected set; }

        public IPEndPoint InnerBindEP { get; protected set; }

        public IPEndPoint TelnetBindEP { get; protected set; }

        public virtual ManagerServerConfig ManagerServer { get; protected set; }

        public virtual IMongoServer MongoServer { get; protected set; }

        public virtual AccountServerConfig AccountServer { get; protected set; }

        public virtual DistServerConfig DistServer { get; protected set; }

        public virtual LoginServerConfig LoginServer { get; protected set; }

        public virtual ChargeServerConfig ChargeServer { get; protected set; }

        public virtual CenterServerConfig CenterServer { get; protected set; }

        public virtual ProxyServerConfig ProxyServer { get; protected set; }

        public virtual CrossServerConfig CrossServer { get; protected set; }

        public virtual BattleServerConfig BattleServer { get; protected set; }

        public virtual RegionServerConfig RegionServer { get; protected set; }

        public Dictionary<string, RedisConfig> Redis { get; protected set; }

        public string HttpUrl { get; protected set; }

        public string HttpAddress { get; protected set; }

        /// <summary>
        /// typeIndex spreads AppIds across server types: with typeIndex 3 and Id 42, AppId is
        /// 3000042, so ids of different types stay apart while Id stays below one million.
        /// </summary>
        public void Initialize(AServerConfigCategory category, int typeIndex, DData data, int index)
        {
            DB = data;
            Index = index;
            m_Category = category;
            Id = DB.QueryInt("Id");
            AppId = typeIndex * 1_000_000 + Id;
            AppIdStr = AppId.ToString();
            Name = DB.QueryString("Name");
            int innerPort = DB.QueryInt("InnerPort");
            var innerIp = DB.QueryString("InnerIP");
            var outerIp = DB.QueryString("OuterIP");
            InnerIPPort = NetworkHelper.ToIPEndPoint(innerIp, innerPort);
            InnerBindEP = InnerIPPort;
            InnerAddress = InnerIPPort.ToString();

            // Outer endpoints are set only when OuterIP is present; otherwise OuterAddress,
            // OuterBindEP and TelnetBindEP stay null.
            if (!string.IsNullOrEmpty(outerIp))
            {
                int outerPort = DB.QueryInt("OuterPort");
                int hostPort = DB.QueryInt("HostPort");
                // A HostPort of 0 falls back to OuterPort, so with OuterPort 10002 and no HostPort
                // the server binds 10002 and telnet binds 10003.
                if (hostPort == 0) hostPort = outerPort;
                OuterAddress = $"{outerIp}:{outerPort}";
                OuterBindEP = NetworkHelper.ToIPEndPoint(IPAddress.Any, hostPort);

                //Telnet端口设置在HostPort的下一个端口
                TelnetBindEP = NetworkHelper.ToIPEndPoint(IPAddress.Any, hostPort + 1);
            }

            var httpPort = DB.QueryInt("HttpPort");
            // HTTP is enabled only for a positive HttpPort; HttpUrl is a wildcard listen prefix
            // and HttpAddress is the outer-facing address.
            if (httpPort > 0)
            {
                HttpUrl = $"http://*:{httpPort}/";
                HttpAddress = $"http://{outerIp}:{httpPort}";
            }

            Redis = new Dictionary<string, RedisConfig>();
            var proxyIds = DB.QueryIntArray("Redis");
            if (proxyIds != null)
            {
                // Each listed id must resolve to a Redis config or initialization throws. Entries
                // are keyed by their Type, so two ids of the same type make Dictionary.Add throw.
                foreach (var proxyId in proxyIds)
                {
                    var config = SingleComponent<ServerConfigComponent>.Instance.GetRedis(proxyId)
                        ?? throw new System.ArgumentException($"Can't find redis config of {proxyId}");
                    Redis.Add(config.Type, config);
                }
            }

            // Runs last, so overrides see the Redis map and addresses already filled.
            this.OnInitialized();
        }

        protected virtual void OnInitialized()
        {
        }

        //仅在启动时有效，可以不使用组件
        public virtual void Bind()
        {
            // A manager config returns itself as ManagerServer, so the Add below registers it with
            // itself.
            if (this is not ManagerServerConfig)
            {
                ManagerServer = ManagerServerConfigCategory.Instance.Get(DB.QueryInt("AppManager"));
                if(ManagerServer == null) ManagerServer = ManagerServerConfigCategory.Instance.Default;
            }
            ManagerServer.Add(this);

            if (this is not CenterServerConfig)
            {
                CenterServer = CenterServerConfigCategory.Instance.Get(DB.QueryInt("AppCenter"));
                // Falls back to Select(Id) when AppCenter names no known center server; Mongo uses
                // the same fallback pattern.
                if (CenterServer == null) CenterServer = CenterServerConfigCategory.Instance.Select(Id);
            }

            if (this is not ProxyServerConfig)
            {
                ProxyServer = ProxyServerConfigCategory.Instance.Select(Id);
            }

            // Configs that implement IMongoServer return themselves as MongoServer and are skipped
            // here.
            if (this is not IMongoServer)
            {
                MongoServer = MongoServerConfigCategory.Instance.Get(DB.QueryInt("AppMongo")) ??
                                (IMongoServer)MongoServerConfigCategory.Instance.Select(Id);
            }
        }

        public override string ToString()
        {
            return $"AppType: {this.AppType} && DB: {DB}";
        }

        //取配置时容错，当配置不是自己分类时返回空

        public T GetCategory<T>()
            where T : AServerConfigCategory
        {
            return m_Category as T;
        }

        /// <summary>
        /// The base accepts any state; subclasses throw when required Redis entries or links are
        /// missing.
        /// </summary>
        public virtual void Validate()
        {
        }
    }
}
