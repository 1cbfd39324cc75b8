/*
 * Handles inner command 9231 by passing the request to ZoneGodRegionComponentSystem's
 * CMD_G2CS_GODREGION_GET_TOP3 on the shared ZoneGodRegionComponent and returning its reply.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_G2CS_GODREGION_GET_TOP3 : AInnerCommand
    {
        public override ushort MsgID { get => 9231; }

        public override ETTask<DData> Handle(DData args)
        {
            return ZoneGodRegionComponentSystem.CMD_G2CS_GODREGION_GET_TOP3(
                SingleComponent<ZoneGodRegionComponent>.Instance, args);
        }
    }
}
