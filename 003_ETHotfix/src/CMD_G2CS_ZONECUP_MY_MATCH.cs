/*
 * Handles inner command 9219 by passing the request to ZoneCupComponentSystem on the shared
 * ZoneCupComponent and returning that task's reply directly.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_G2CS_ZONECUP_MY_MATCH : AInnerCommand
    {
        public override ushort MsgID { get => 9219; }

        public override ETTask<DData> Handle(DData args)
        {
            return ZoneCupComponentSystem.CMD_G2CS_ZONECUP_MY_MATCH(
                 SingleComponent<ZoneCupComponent>.Instance, args);
        }
    }
}
