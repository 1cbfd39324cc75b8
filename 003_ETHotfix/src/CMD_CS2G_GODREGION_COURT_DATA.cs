/*
 * Handles inner command 9237 by passing the request to ZoneGodRegionComponentSystem's
 * CMD_G2CS_GODREGION_HOST_DATA on the shared ZoneGodRegionComponent and returning its reply.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_CS2G_GODREGION_COURT_DATA : AInnerCommand
    {
        public override ushort MsgID { get => 9237; }

        public override ETTask<DData> Handle(DData args)
        {
            return ZoneGodRegionComponentSystem.CMD_G2CS_GODREGION_HOST_DATA(
                SingleComponent<ZoneGodRegionComponent>.Instance, args);
        }
    }
}
