/*
 * Registers a region-server default play-service proxy whose Provider is an AreaDefaultService
 * obtained from the AreaPlayServiceComponent singleton under this proxy's Id.
 */
using ETModel;

namespace ETHotfix
{
    [PlayServiceProxy(AppType.RegionServer, PlayServiceType.Default)]
    public class AreaDefaultServiceProxy : AreaPlayServiceProxy
    {
        protected AreaDefaultService self;
        /// <summary>
        /// Returns null until OnInitialized has assigned self.
        /// </summary>
        public override IPlayService Provider => self;

        protected override void OnInitialized()
        {
            self = PlayServiceSystem.GetOrNewService<AreaDefaultService>(SingleComponent<AreaPlayServiceComponent>.Instance, this.Id);
        }
    }
}
