/*
 * Handles inner command 9235 by passing the request to ZoneGodRegionComponentSystem's
 * CMD_G2CS_GODREGION_BATTLE_OVER on the shared ZoneGodRegionComponent and returning its reply.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_G2CS_GODREGION_BATTLE_OVER : AInnerCommand
    {
        public override ushort MsgID { get => 9235; }

        public override ETTask<DData> Handle(DData args)
        {
            return ZoneGodRegionComponentSystem.CMD_G2CS_GODREGION_BATTLE_OVER(
                SingleComponent<ZoneGodRegionComponent>.Instance, args);
        }
    }
}
