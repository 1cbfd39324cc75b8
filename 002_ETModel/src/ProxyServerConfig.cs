/*
 * Defines the proxy server category, which publishes itself through Instance after base
 * initialization, and a proxy config that reports itself as the proxy server and binds a district
 * server chosen by its own id.
 */
namespace ETModel
{
    public class ProxyServerConfigCategory : AServerConfigCategory<ProxyServerConfig>
    {
        public static ProxyServerConfigCategory Instance;

        public override AppType AppType => AppType.ProxyServer;

        public override void Initialize()
        {
            base.Initialize();
            Instance = this;
        }
    }

    public class ProxyServerConfig : AServerConfig
    {
        public override ProxyServerConfig ProxyServer => this;

        public override void Bind()
        {
            base.Bind();

            DistServer = DistServerConfigCategory.Instance.Select(Id);
        }
    }
}
