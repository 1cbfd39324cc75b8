/*
 * Loads game server (dist) configs and indexes them by DistId and by group. Each game config reads
 * its dist id, group, open time and disable flag. When the Redis column lists nothing, it takes
 * Redis entries from consecutive ids derived from DistId. Bind links the config to login, charge,
 * battle and region servers. CrossServerConfig.Bind later links it to its zone and, during a
 * merge, to the source zone; Validate must run after both. Account server, dist server and
 * channels come through the bound login server.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class GameServerConfigCategory : AServerConfigCategory<GameServerConfig>
    {
        public static GameServerConfigCategory Instance;

        public override AppType AppType => AppType.GameServer;
        //容错，不要直接使用，容易临时Id
        public Dictionary<int, GameServerConfig> Dists;
        readonly Dictionary<int, List<GameServerConfig>> m_GroupConfigs = new();

        public override void Initialize()
        {
            base.Initialize();

            // DistId must be unique across game configs, since Dictionary.Add throws on a repeat;
            // group lists are filled in the order m_Values yields them.
            Dists = new Dictionary<int, GameServerConfig>(this.Count);
            foreach (var item in m_Values)
            {
                Dists.Add(item.DistId, item);
                CollectionHelper.Add(m_GroupConfigs, item.Group, item);
            }

            Instance = this;
        }

        public GameServerConfig GetDist(int distId)
        {
            return Dists.TryGetValue(distId, out var dist) ? dist : null;
        }

        public int GetGroupNum(int group)
        {
            return m_GroupConfigs.TryGetValue(group, out var configs) ? configs.Count : 0;
        }

        public List<GameServerConfig> GetGroup(int group)
        {
            // Returns the shared list itself, or null for an unknown group; GetGroupNum gives 0 in
            // that case.
            return m_GroupConfigs.TryGetValue(group, out var configs) ? configs : null;
        }

        /// <summary>
        /// 仅在初始化时调用
        /// </summary>
        public IEnumerable<int> EnumerateDists()
        {
            return Dists.Keys;
        }
    }

    public class GameServerConfig : AServerConfig
    {
        public int Group { get; protected set; }

        public int GroupNo { get; protected set; }

        public int DistId { get; protected set; }

        public string DistIdStr { get; protected set; }

        public int OpenTime { get; protected set; }

        public bool Disable { get; protected set; }

        //冗余在Dist中以获取Channel
        public string[] Channels => LoginServer.Channels;

        /// <summary>
        /// Both properties forward to LoginServer, so read them only after Bind has set it.
        /// </summary>
        public override DistServerConfig DistServer => LoginServer.DistServer;

        public override AccountServerConfig AccountServer => LoginServer.AccountServer;

        public CrossServerConfig MergedServer { get; protected set; }

        public bool IsMerging => MergedServer != null;

        protected override void OnInitialized()
        {
            this.DistId = DB.QueryInt("DistId");
            this.DistIdStr = this.DistId.ToString();
            // Group and GroupNo are derived from DistId by DistInfo.ParseGroup; OpenTime is parsed
            // with the pattern yyyyMMddHHmmss.
            var (group, groupNo) = DistInfo.ParseGroup(this.DistId);
            (this.Group, this.GroupNo) = (group, groupNo);
            this.OpenTime = DateMgr.Game.GetTime(DB.QueryString("OpenTime"), "yyyyMMddHHmmss");
            this.Disable = DB.QueryBoolean("Disable");

            //生成默认redis
            if (Redis.Count == 0)
            {
                //获取双db的redis
                int proxyId = this.DistId * 10;
                // Probes ids upward from DistId*10+1 until one is missing. For DistId 15 it tries
                // 151, 152, 153 and stops at the first id without a config. Validate expects the
                // types Common and User and names 151 and 152 for them.
                while (true)
                {
                    proxyId += 1;
                    var config = SingleComponent<ServerConfigComponent>.Instance.GetRedis(proxyId);
                    if (config == null) break;
                    this.Redis.Add(config.Type, config);
                }
            }
        }

        public override void Bind()
        {
            base.Bind();

            // AppLogin, AppCharge and AppBattle pick servers by id, each falling back to
            // Select(Id). The login server also records this dist for lookup by DistId.
            LoginServer = LoginServerConfigCategory.Instance.Get(DB.QueryInt("AppLogin"));
            if (LoginServer == null) LoginServer = LoginServerConfigCategory.Instance.Select(Id);
            LoginServer.Add(this);

            ChargeServer = ChargeServerConfigCategory.Instance.Get(DB.QueryInt("AppCharge")) ??
                (ChargeServerConfig)ChargeServerConfigCategory.Instance.Select(Id);

            BattleServer = BattleServerConfigCategory.Instance.Get(DB.QueryInt("AppBattle")) ??
                (BattleServerConfig)BattleServerConfigCategory.Instance.Select(Id);

            // The region server is chosen per group, not per dist.
            RegionServer = RegionServerConfigCategory.Instance.GetMaster(Group);
        }

        public void Bind(CrossServerConfig config)
        {
            // A zone that is a merge source fills MergedServer, and any other zone fills
            // CrossServer. Binding a second zone of the same kind logs an error, but the later
            // zone still replaces the earlier one.
            if (config.IsMergedSource)
            {
                if (MergedServer != null)
                {
                    Log.Error(new System.ArgumentException(
                    $"GameServer({Id}) already bind merged CrossServer {MergedServer.Id}, can't bind {config.Id} again."));
                }
                MergedServer = config;
            }
            else
            {
                if (CrossServer != null)
                {
                    Log.Error(new System.ArgumentException(
                    $"GameServer({Id}) already bind CrossServer {CrossServer.Id}, can't bind {config.Id} again."));
                }
                CrossServer = config;
            }
        }

        public override void Validate()
        {
            if (!this.Redis.ContainsKey("Common"))
            {
                throw new System.ArgumentException(
                    $"{AppType}({Id}) not config redis {"Common"}, please add {DistId * 10 + 1} of type {"Common"} in {nameof(RedisConfig)}");
            }
            if (!this.Redis.ContainsKey("User"))
            {
                throw new System.ArgumentException(
                    $"{AppType}({Id}) not config redis {"User"}, please add {DistId * 10 + 2} of type {"User"} in {nameof(RedisConfig)}");
            }
            // CrossServer is set only by CrossServerConfig.Bind, so this check must run after all
            // zones are bound.
            if (CrossServer == null)
            {
                throw new System.ArgumentException($"{AppType}({Id}) not bind CrossServer, please add to dists with {DistId}in {nameof(ZoneConfig)}");
            }
        }

        public IEnumerable<CrossServerConfig> GetZoneServers()
        {
            yield return CrossServer;
            if (MergedServer != null)
            {
                yield return MergedServer;
            }
        }

        public CrossServerConfig GetZoneServer(long version)
        {
            // While merging and before CrossServer's MergedTime, the source zone answers: with
            // MergedTime 100, version 50 gives MergedServer and version 100 gives CrossServer.
            return IsMerging && !CrossServer.IsMergeActivated(version) ? MergedServer : CrossServer;
        }

        public bool IsZoneFirst(long version = 0)
        {
            // The default version 0 picks the source zone whenever a merge is pending with a
            // positive MergedTime.
            return GetZoneServer(version).IsMainDist(DistId);
        }
    }
}
