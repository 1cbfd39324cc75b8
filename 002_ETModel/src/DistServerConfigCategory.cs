using System;

namespace ETModel
{
    public class DistServerConfigCategory : AServerConfigCategory<DistServerConfig>
    {
        public static DistServerConfigCategory Instance;

        public override AppType AppType => AppType.DistServer;

        public override void Initialize()
        {
            base.Initialize();
            Instance = this;
        }
    }

    public class DistServerConfig : AServerConfig
    {
        public override DistServerConfig DistServer => this;

        protected override void OnInitialized()
        {
            if (!this.Redis.ContainsKey("Dist"))
            {
                var config = SingleComponent<ServerConfigComponent>.Instance.GetRedis("Dist")
                        ?? throw new Exception($"Lack redis config of {this.AppType}.");
                this.Redis.Add(config.Type, config);
            }
        }

        public override void Bind()
        {
            base.Bind();

            AccountServer = AccountServerConfigCategory.Instance.Select(Id);
        }

        /// <summary>
        /// Copies the login server's stores into this one.
        /// </summary>
        public void Add(LoginServerConfig config)
        {
            CollectionHelper.AddRange(config.Redis, this.Redis);
        }
    }
}
