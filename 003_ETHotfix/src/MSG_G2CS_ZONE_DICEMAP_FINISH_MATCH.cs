/*
 * Handles one-way message 16005 by passing its arguments to ZoneDiceMapMatchComponentSystem on the
 * shared ZoneDiceMapMatchComponent; no reply data is produced at all.
 */
using ETModel;

namespace ETHotfix
{
    public class MSG_G2CS_ZONE_DICEMAP_FINISH_MATCH : AInnerMessage
    {
        public override ushort MsgID { get => 16005; }

        protected override ETTask Process(DData args)
        {
            return ZoneDiceMapMatchComponentSystem.MSG_G2CS_ZONE_DICEMAP_FINISH_MATCH(
                SingleComponent<ZoneDiceMapMatchComponent>.Instance, args);
        }
    }
}
