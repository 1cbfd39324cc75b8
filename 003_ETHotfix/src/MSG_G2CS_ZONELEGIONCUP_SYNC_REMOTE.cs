/*
 * Handles one-way message 13701 by passing its arguments to ZoneLegionCupComponentSystem on the
 * shared ZoneLegionCupComponent; no reply data is produced.
 */
using ETModel;

namespace ETHotfix
{
    public class MSG_G2CS_ZONELEGIONCUP_SYNC_REMOTE : AInnerMessage
    {
        public override ushort MsgID { get => 13701; }

        protected override ETTask Process(DData args)
        {
             return ZoneLegionCupComponentSystem.MSG_G2CS_ZONELEGIONCUP_SYNC_REMOTE(
                 SingleComponent<ZoneLegionCupComponent>.Instance, args);
        }
    }
}
