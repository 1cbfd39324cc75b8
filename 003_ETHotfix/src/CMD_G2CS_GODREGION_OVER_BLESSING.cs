/*
 * Handles inner command 9246 by passing the request to ZoneGodRegionComponentSystem's
 * CMD_G2CS_GODREGION_OVER_BLESSING on the shared ZoneGodRegionComponent and returning its reply.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_G2CS_GODREGION_OVER_BLESSING : AInnerCommand
    {
        public override ushort MsgID { get => 9246; }

        public override ETTask<DData> Handle(DData args)
        {
            return ZoneGodRegionComponentSystem.CMD_G2CS_GODREGION_OVER_BLESSING(
                SingleComponent<ZoneGodRegionComponent>.Instance, args);
        }
    }
}
