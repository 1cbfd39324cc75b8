/*
 * Handles inner command 9247 by passing the request unchanged to ZoneGodRegionComponentSystem's
 * CMD_G2CS_GODREGION_GET_SHOW_DATA on the shared ZoneGodRegionComponent and returning whatever
 * reply it produces.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 取神族数据
    /// </summary>
    public class CMD_G2CS_GODREGION_GET_SHOW_DATA : AInnerCommand
    {
        public override ushort MsgID { get => 9247; }

        public override ETTask<DData> Handle(DData args)
        {
            return ZoneGodRegionComponentSystem.CMD_G2CS_GODREGION_GET_SHOW_DATA(
                SingleComponent<ZoneGodRegionComponent>.Instance, args);
        }
    }
}
