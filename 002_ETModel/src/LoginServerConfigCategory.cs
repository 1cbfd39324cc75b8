/*
 * Loads login server configs. Each login server keeps the game server dists bound to it, keyed by
 * numeric DistId in Servers and by its string form in Servers2. Initialization reads the allowed
 * channels, an encrypted copy of the outer address and a Redis entry. Bind links a dist server,
 * which also receives this login server, and an account server.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    public class LoginServerConfigCategory : AServerConfigCategory<LoginServerConfig>
    {
        public static LoginServerConfigCategory Instance;

        public override AppType AppType => AppType.LoginServer;

        public override void Initialize()
        {
            base.Initialize();
            Instance = this;
        }
    }

    public class LoginServerConfig : AServerConfig
    {
        public readonly Dictionary<int, GameServerConfig> Servers = new();

        public readonly Dictionary<string, GameServerConfig> Servers2 = new();

        public override LoginServerConfig LoginServer => this;

        public string[] Channels { get; protected set; }

        public string EncryptAddress { get; protected set; }

        protected override void OnInitialized()
        {
            this.Channels = DB.QueryStringArray("Channels");
            this.EncryptAddress = Security.Encrypt64(this.OuterAddress, null);

            // Prefers a Redis config registered under this AppId and falls back to the shared
            // Login one. Either is stored under its own Type, so Validate still fails unless that
            // Type is Login.
            if (!this.Redis.ContainsKey("Login"))
            {
                var config = SingleComponent<ServerConfigComponent>.Instance.GetRedis(this.AppId) ??
                    SingleComponent<ServerConfigComponent>.Instance.GetRedis("Login");
                if (config != null)
                {
                    this.Redis.Add(config.Type, config);
                }
            }
        }

        public override void Bind()
        {
            base.Bind();

            DistServer = DistServerConfigCategory.Instance.Get(DB.QueryInt("AppDist"));
            if (DistServer == null) DistServer = DistServerConfigCategory.Instance.Select(Id);
            DistServer.Add(this);

            AccountServer = AccountServerConfigCategory.Instance.Get(DB.QueryInt("AppAccount")) ??
                (AccountServerConfig)AccountServerConfigCategory.Instance.Select(Id);
        }

        /// <summary>
        /// Called from GameServerConfig.Bind; a repeated DistId makes Dictionary.Add throw.
        /// </summary>
        public void Add(GameServerConfig config)
        {
            Servers.Add(config.DistId, config);
            Servers2.Add(config.DistIdStr, config);
        }

        public GameServerConfig GetDist(int distId)
        {
            return Servers.TryGetValue(distId, out var server) ? server : null;
        }

        /// <summary>
        /// Matches only the exact string form: 15 finds the dist with DistId 15, but 015 finds
        /// nothing.
        /// </summary>
        public GameServerConfig GetDist(string distId)
        {
            return Servers2.TryGetValue(distId, out var server) ? server : null;
        }

        public IEnumerable<GameServerConfig> EnumerateDists()
        {
            return Servers.Values;
        }

        public IEnumerable<GameServerConfig> EnumerateDists(IEnumerable<int> dists)
        {
            // Ids with no bound game server are skipped rather than yielding null, and enumeration
            // is lazy.
            foreach (int distId in dists)
            {
                if (Servers.TryGetValue(distId, out var server))
                {
                    yield return server;
                }
            }
        }

        public IEnumerable<GameServerConfig> EnumerateDists(IEnumerable<string> dists)
        {
            foreach (string distId in dists)
            {
                if (Servers2.TryGetValue(distId, out var server))
                {
                    yield return server;
                }
            }
        }

        public bool IsValidChannel(string channel)
        {
            // A login server without a Channels column accepts every channel.
            return Channels == null || Array.IndexOf(Channels, channel) >= 0;
        }

        public override void Validate()
        {
            if (!this.Redis.ContainsKey("Login"))
            {
                throw new ArgumentException(
                    $"{AppType}({Id}) not config redis, please add {AppId} of type {"Login"} in {nameof(RedisConfig)}");
            }
        }
    }
}
