/*
 * Handles inner command 16003 by passing the request to ZoneDiceMapMatchComponentSystem on the
 * shared ZoneDiceMapMatchComponent and returning that task's reply directly, without awaiting
 * here.
 */
using ETModel;
namespace ETHotfix
{
    public class CMD_G2CS_ZONE_DICEMAP_GET_MATCH : AInnerCommand
    {
        public override ushort MsgID { get => 16003; }

        public override ETTask<DData> Handle(DData args)
        {
            return ZoneDiceMapMatchComponentSystem.CMD_G2CS_ZONE_DICEMAP_GET_MATCH(
                SingleComponent<ZoneDiceMapMatchComponent>.Instance, args);
        }
    }
}
