/*
 * Handles inner command 9245 by passing the request unchanged to ZoneGodRegionComponentSystem's
 * CMD_G2CS_GODREGION_HOST_REQUEST_SETING on the shared ZoneGodRegionComponent and returning
 * whatever reply it produces.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 神殿设置挑战者
    /// </summary>
    public class CMD_G2CS_GODREGION_HOST_REQUEST_SETING : AInnerCommand
    {
        public override ushort MsgID { get => 9245; }

        public override ETTask<DData> Handle(DData args)
        {
            return ZoneGodRegionComponentSystem.CMD_G2CS_GODREGION_HOST_REQUEST_SETING(
                SingleComponent<ZoneGodRegionComponent>.Instance, args);
        }
    }
}
