/*
 * Registers the account-server config category as a static singleton after loading. Each account
 * config is made to carry an "Account" Redis entry, taken from the shared server config when its
 * own data did not supply one.
 */
namespace ETModel
{
    public class AccountServerConfigCategory: AServerConfigCategory<AccountServerConfig>
    {
        public static AccountServerConfigCategory Instance;
        public override AppType AppType => AppType.AccountServer;

        public override void Initialize()
        {
            base.Initialize();
            // Instance is set only after base.Initialize returns, so a parse exception leaves it
            // unassigned.
            Instance = this;
        }
    }

    public class AccountServerConfig : AServerConfig
    {
        public override AccountServerConfig AccountServer => this;

        protected override void OnInitialized()
        {
            if (!Redis.ContainsKey("Account"))
            {
                // Throws, naming the app type, when the shared config has no "Account" Redis
                // either. The found entry is then added under its own Type value.
                var redis = ServerConfigComponent.Instance.GetRedis("Account") ?? throw new System.Exception($"Lack redis config of {AppType}.");
                Redis.Add(redis.Type, redis);
            }
        }
    }
}
