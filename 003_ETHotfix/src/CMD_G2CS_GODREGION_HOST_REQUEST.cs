/*
 * Handles inner command 9240 by passing the request unchanged to ZoneGodRegionComponentSystem's
 * CMD_G2CS_GODREGION_HOST_REQUEST on the shared ZoneGodRegionComponent and returning whatever
 * reply it produces.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 挑战者请求挑战Bot
    /// </summary>
    public class CMD_G2CS_GODREGION_HOST_REQUEST : AInnerCommand
    {
        public override ushort MsgID { get => 9240; }

        public override ETTask<DData> Handle(DData args)
        {
            return ZoneGodRegionComponentSystem.CMD_G2CS_GODREGION_HOST_REQUEST(
                SingleComponent<ZoneGodRegionComponent>.Instance, args);
        }
    }
}
