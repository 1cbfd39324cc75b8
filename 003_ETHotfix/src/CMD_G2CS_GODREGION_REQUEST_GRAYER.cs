/*
 * Handles inner command 9241 by passing the request unchanged to ZoneGodRegionComponentSystem's
 * CMD_G2CS_GODREGION_REQUEST_GRAYER on the shared ZoneGodRegionComponent and returning whatever
 * reply it produces.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 挑战者请求挑战
    /// </summary>
    public class CMD_G2CS_GODREGION_REQUEST_GRAYER : AInnerCommand
    {
        public override ushort MsgID { get => 9241; }

        public override ETTask<DData> Handle(DData args)
        {
            return ZoneGodRegionComponentSystem.CMD_G2CS_GODREGION_REQUEST_GRAYER(
                SingleComponent<ZoneGodRegionComponent>.Instance, args);
        }
    }
}
