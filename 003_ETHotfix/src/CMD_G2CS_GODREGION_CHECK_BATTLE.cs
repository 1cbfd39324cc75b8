/*
 * Handles inner command 9233 by passing the request to ZoneGodRegionComponentSystem's
 * CMD_G2CS_GODREGION_CHECK_BATTLE on the shared ZoneGodRegionComponent and returning its reply.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_G2CS_GODREGION_CHECK_BATTLE : AInnerCommand
    {
        public override ushort MsgID { get => 9233; }

        public override ETTask<DData> Handle(DData args)
        {
            return ZoneGodRegionComponentSystem.CMD_G2CS_GODREGION_CHECK_BATTLE(
                SingleComponent<ZoneGodRegionComponent>.Instance, args);
        }
    }
}
