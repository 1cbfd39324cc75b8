/*
 * Handles inner command 9238 by passing the request to ZoneGodRegionComponentSystem's
 * CMD_G2CS_GODREGION_HOST_ALL_DATA on the shared ZoneGodRegionComponent and returning its reply.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_CS2G_GODREGION_COURT_ME : AInnerCommand
    {
        public override ushort MsgID { get => 9238; }

        public override ETTask<DData> Handle(DData args)
        {
            return ZoneGodRegionComponentSystem.CMD_G2CS_GODREGION_HOST_ALL_DATA(
                SingleComponent<ZoneGodRegionComponent>.Instance, args);
        }
    }
}
