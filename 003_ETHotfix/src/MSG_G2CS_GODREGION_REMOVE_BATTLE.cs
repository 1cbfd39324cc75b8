/*
 * Handles one-way message 9234 by passing its arguments to ZoneGodRegionComponentSystem on the
 * shared ZoneGodRegionComponent; no reply data is produced.
 */
using ETModel;

namespace ETHotfix
{
    public class MSG_G2CS_GODREGION_REMOVE_BATTLE : AInnerMessage
    {
        public override ushort MsgID { get => 9234; }

        protected override ETTask Process(DData args)
        {
            return ZoneGodRegionComponentSystem.MSG_G2CS_GODREGION_REMOVE_BATTLE(
                SingleComponent<ZoneGodRegionComponent>.Instance, args);
        }
    }
}
