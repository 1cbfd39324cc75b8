/*
 * Handles inner command 9243 by passing the request unchanged to ZoneGodRegionComponentSystem's
 * CMD_G2CS_GODREGION_REQUEST_GRAYER_REFUES on the shared ZoneGodRegionComponent and returning
 * whatever reply it produces.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 圣裔拒绝挑战
    /// </summary>
    public class CMD_G2CS_GODREGION_REQUEST_GRAYER_REFUES : AInnerCommand
    {
        public override ushort MsgID { get => 9243; }

        public override ETTask<DData> Handle(DData args)
        {
            return ZoneGodRegionComponentSystem.CMD_G2CS_GODREGION_REQUEST_GRAYER_REFUES(
                SingleComponent<ZoneGodRegionComponent>.Instance, args);
        }
    }
}
