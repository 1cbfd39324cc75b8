/*
 * Loads Mongo server configs. Each reads its connection string from the Connection column and is
 * its own MongoServer, so AServerConfig.Bind does not look one up for it.
 */
namespace ETModel
{
    public class MongoServerConfigCategory : AServerConfigCategory<MongoServerConfig>
    {
        public static MongoServerConfigCategory Instance;

        public override AppType AppType => AppType.MongoServer;

        public override void Initialize()
        {
            base.Initialize();
            Instance = this;
        }
    }

    public class MongoServerConfig : AServerConfig, IMongoServer
    {
        public string ConnectString { get; protected set; }

        public override IMongoServer MongoServer => this;

        protected override void OnInitialized()
        {
            ConnectString = DB.QueryString("Connection");
        }
    }
}
