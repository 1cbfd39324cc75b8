/*
 * Loads the charge server category. Each charge config is its own ChargeServer and its own Mongo
 * server, and reads its connection string from the Connection column.
 */
namespace ETModel
{
    public class ChargeServerConfigCategory : AServerConfigCategory<ChargeServerConfig>
    {
        public static ChargeServerConfigCategory Instance;

        public override AppType AppType => AppType.ChargeServer;

        public override void Initialize()
        {
            base.Initialize();
            Instance = this;
        }
    }

    public class ChargeServerConfig : AServerConfig, IMongoServer
    {
        public override ChargeServerConfig ChargeServer => this;
        /// <summary>
        /// Because the class implements IMongoServer, AServerConfig.Bind skips the Mongo lookup for
        /// it.
        /// </summary>
        public override IMongoServer MongoServer => this;

        public string ConnectString { get; protected set; }

        protected override void OnInitialized()
        {
            ConnectString = DB.QueryString("Connection");
        }
    }
}
