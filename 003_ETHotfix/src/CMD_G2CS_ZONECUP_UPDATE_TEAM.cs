/*
 * Handles inner command 9220 by passing the request to ZoneCupComponentSystem on the shared
 * ZoneCupComponent and returning that task's reply directly.
 */
using ETModel;
namespace ETHotfix
{
    public class CMD_G2CS_ZONECUP_UPDATE_TEAM : AInnerCommand
    {
        public override ushort MsgID { get => 9220; }

        public override ETTask<DData> Handle(DData args)
        {
            return ZoneCupComponentSystem.CMD_G2CS_ZONECUP_UPDATE_TEAM(
                 SingleComponent<ZoneCupComponent>.Instance, args);
        }
    }
}
