/*
 * Loads the center server category and makes each center config its own CenterServer.
 */
using System;

namespace ETModel
{
    public class CenterServerConfigCategory : AServerConfigCategory<CenterServerConfig>
    {
        public static CenterServerConfigCategory Instance;

        public override AppType AppType => AppType.CenterServer;

        public override void Initialize()
        {
            base.Initialize();
            Instance = this;
        }
    }

    public class CenterServerConfig : AServerConfig
    {
        public override CenterServerConfig CenterServer => this;

        protected override void OnInitialized()
        {
            // Every center server needs a Redis entry of type Global. When the Redis column
            // supplied none, it takes the shared Global config and throws if that is missing.
            if (!this.Redis.ContainsKey("Global"))
            {
                var config = SingleComponent<ServerConfigComponent>.Instance.GetRedis("Global")
                        ?? throw new Exception($"Lack redis config of {this.AppType}.");
                this.Redis.Add(config.Type, config);
            }
        }
    }
}
