/*
 * Handles one-way message 17103 by passing its arguments to ZoneDailyBossComponentSystem on the
 * shared ZoneDailyBossComponent; no reply data is produced.
 */
using ETModel;

namespace ETHotfix
{
    public class MSG_G2CS_ZONE_DAILYBOSS_ADD_DAMAGE : AInnerMessage
    {
        public override ushort MsgID { get => 17103; }

        protected override ETTask Process(DData args)
        {
             return ZoneDailyBossComponentSystem.MSG_G2CS_ZONE_DAILYBOSS_ADD_DAMAGE(
                 SingleComponent<ZoneDailyBossComponent>.Instance, args) ;
        }
    }
}
