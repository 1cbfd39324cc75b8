/*
 * Handles inner command 9329 by passing the request to ZoneGodRegionComponentSystem's
 * CMD_G2CS_GODREGION_TO_GUARD on the shared ZoneGodRegionComponent and returning its reply.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_CS2G_GODREGION_TO_GUARD : AInnerCommand
    {
        public override ushort MsgID { get => 9329; }

        public override ETTask<DData> Handle(DData args)
        {
            return ZoneGodRegionComponentSystem.CMD_G2CS_GODREGION_TO_GUARD(
                SingleComponent<ZoneGodRegionComponent>.Instance, args);
        }
    }
}
