/*
 * Handles inner command 9201 by passing the request to ZoneDanComponentSystem on the shared
 * ZoneDanComponent and returning that task's reply directly.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_G2CS_ZONEDAN_JOIN : AInnerCommand
    {
        public override ushort MsgID { get => 9201; }

        public override ETTask<DData> Handle(DData args)
        {
             return ZoneDanComponentSystem.CMD_G2CS_ZONEDAN_JOIN(
                 SingleComponent<ZoneDanComponent>.Instance, args);
        }
    }
}
