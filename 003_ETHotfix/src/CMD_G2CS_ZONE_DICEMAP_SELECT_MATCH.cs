/*
 * Handles inner command 16004 by passing the request to ZoneDiceMapMatchComponentSystem on the
 * shared ZoneDiceMapMatchComponent and returning that task's reply directly, without awaiting it
 * here.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_G2CS_ZONE_DICEMAP_SELECT_MATCH : AInnerCommand
    {
        public override ushort MsgID { get => 16004; }

        public override ETTask<DData> Handle(DData args)
        {
            return ZoneDiceMapMatchComponentSystem.CMD_G2CS_ZONE_DICEMAP_SELECT_MATCH(
                SingleComponent<ZoneDiceMapMatchComponent>.Instance, args);
        }
    }
}
