/*
 * Handles inner command 9248 by passing the request unchanged to ZoneGodRegionComponentSystem's
 * CMD_G2CS_GODREGION_REQUEST_GRAYER_CANCEL on the shared ZoneGodRegionComponent and returning
 * whatever reply it produces.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 挑战者取消挑战
    /// </summary>
    public class CMD_G2CS_GODREGION_REQUEST_GRAYER_CANCEL : AInnerCommand
    {
        public override ushort MsgID { get => 9248; }

        public override ETTask<DData> Handle(DData args)
        {
            return ZoneGodRegionComponentSystem.CMD_G2CS_GODREGION_REQUEST_GRAYER_CANCEL(
                SingleComponent<ZoneGodRegionComponent>.Instance, args);
        }
    }
}
