/*
 * Loads the battle server category and publishes it as the static Instance after base loading.
 * Each battle config is its own BattleServer, so bound lookups return it directly.
 */
namespace ETModel
{
    public class BattleServerConfigCategory : AServerConfigCategory<BattleServerConfig>
    {
        public static BattleServerConfigCategory Instance;

        public override AppType AppType => AppType.BattleServer;

        public override void Initialize()
        {
            base.Initialize();
            Instance = this;
        }
    }

    public class BattleServerConfig : AServerConfig
    {
        public override BattleServerConfig BattleServer => this;
    }
}
