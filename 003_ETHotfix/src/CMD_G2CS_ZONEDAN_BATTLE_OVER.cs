/*
 * Handles inner command 9204 by passing the request to ZoneDanComponentSystem on the shared
 * ZoneDanComponent and returning that task's reply directly.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_G2CS_ZONEDAN_BATTLE_OVER : AInnerCommand
    {
        public override ushort MsgID { get => 9204; }

        public override ETTask<DData> Handle(DData args)
        {
             return ZoneDanComponentSystem.CMD_G2CS_ZONEDAN_BATTLE_OVER(
                 SingleComponent<ZoneDanComponent>.Instance, args) ;
        }
    }
}
