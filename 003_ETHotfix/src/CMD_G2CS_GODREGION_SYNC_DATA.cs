/*
 * Handles inner command 9236 by passing the request to ZoneGodRegionComponentSystem's
 * CMD_G2CS_GODREGION_SYNC_DATA on the shared ZoneGodRegionComponent and returning its reply.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_G2CS_GODREGION_SYNC_DATA : AInnerCommand
    {
        public override ushort MsgID { get => 9236; }

        public override ETTask<DData> Handle(DData args)
        {
            return ZoneGodRegionComponentSystem.CMD_G2CS_GODREGION_SYNC_DATA(
                SingleComponent<ZoneGodRegionComponent>.Instance, args);
        }
    }
}
