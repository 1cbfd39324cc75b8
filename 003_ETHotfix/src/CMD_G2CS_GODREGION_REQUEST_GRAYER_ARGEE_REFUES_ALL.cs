/*
 * Handles inner command 9244 by passing the request unchanged to ZoneGodRegionComponentSystem's
 * CMD_G2CS_GODREGION_REQUEST_GRAYER_ARGEE_REFUES_ALL on the shared ZoneGodRegionComponent and
 * returning whatever reply that method produces.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 圣裔取消所有挑战
    /// </summary>
    public class CMD_G2CS_GODREGION_REQUEST_GRAYER_ARGEE_REFUES_ALL : AInnerCommand
    {
        public override ushort MsgID { get => 9244; }

        public override ETTask<DData> Handle(DData args)
        {
            return ZoneGodRegionComponentSystem.CMD_G2CS_GODREGION_REQUEST_GRAYER_ARGEE_REFUES_ALL(
                SingleComponent<ZoneGodRegionComponent>.Instance, args);
        }
    }
}
