/*
 * Handles inner command 9232 by passing the request to ZoneGodRegionComponentSystem's
 * CMD_G2CS_GODREGION_GET_ALL on the shared ZoneGodRegionComponent and returning its reply.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_G2CS_GODREGION_GET_ALL : AInnerCommand
    {
        public override ushort MsgID { get => 9232; }

        public override ETTask<DData> Handle(DData args)
        {
            return ZoneGodRegionComponentSystem.CMD_G2CS_GODREGION_GET_ALL(
                SingleComponent<ZoneGodRegionComponent>.Instance, args);
        }
    }
}
