/*
 * Handles one-way message 9203 by passing its arguments to ZoneDanComponentSystem on the shared
 * ZoneDanComponent; no reply data is produced at all.
 */
using ETModel;
 
 namespace ETHotfix
{
    public class MSG_G2CS_ZONEDAN_REMOVE_BATTLE : AInnerMessage
    {
        public override ushort MsgID { get => 9203; }

        protected override ETTask Process(DData args)
        {
             return ZoneDanComponentSystem.MSG_G2CS_ZONEDAN_REMOVE_BATTLE(
                 SingleComponent<ZoneDanComponent>.Instance, args);
        }
    }
}
