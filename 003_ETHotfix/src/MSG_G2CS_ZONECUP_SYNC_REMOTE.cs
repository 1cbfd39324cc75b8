/*
 * Handles one-way message 9211 by passing its arguments to ZoneCupComponentSystem on the shared
 * ZoneCupComponent; no reply data is produced.
 */
using ETModel;

namespace ETHotfix
{
    public class MSG_G2CS_ZONECUP_SYNC_REMOTE : AInnerMessage
    {
        public override ushort MsgID { get => 9211; }

        protected override ETTask Process(DData args)
        {
             return ZoneCupComponentSystem.MSG_G2CS_ZONECUP_SYNC_REMOTE(
                 SingleComponent<ZoneCupComponent>.Instance, args);
        }
    }
}
