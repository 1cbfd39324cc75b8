/*
 * Handles one-way message 16002 by passing its arguments to ZoneDiceMapMatchComponentSystem on the
 * shared ZoneDiceMapMatchComponent; no reply data is produced at all.
 */
using ETModel;

namespace ETHotfix
{
    public class MSG_G2CS_ZONE_DICEMAP_UPDATE_PLAYER : AInnerMessage
    {
        public override ushort MsgID { get => 16002; }

        protected override ETTask Process(DData args)
        {
            return ZoneDiceMapMatchComponentSystem.MSG_G2CS_ZONE_DICEMAP_UPDATE_PLAYER(
                SingleComponent<ZoneDiceMapMatchComponent>.Instance, args);
        }
    }
}
