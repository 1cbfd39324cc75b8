/*
 * Handles inner command 9242 by passing the request unchanged to ZoneGodRegionComponentSystem's
 * CMD_G2CS_GODREGION_REQUEST_GRAYER_ARGEE on the shared ZoneGodRegionComponent and returning
 * whatever reply it produces.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 圣裔同意挑战
    /// </summary>
    public class CMD_G2CS_GODREGION_REQUEST_GRAYER_ARGEE : AInnerCommand
    {
        public override ushort MsgID { get => 9242; }

        public override ETTask<DData> Handle(DData args)
        {
            return ZoneGodRegionComponentSystem.CMD_G2CS_GODREGION_REQUEST_GRAYER_ARGEE(
                SingleComponent<ZoneGodRegionComponent>.Instance, args);
        }
    }
}
