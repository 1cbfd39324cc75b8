/*
 * Handles inner command 9249 by passing the request unchanged to ZoneGodRegionComponentSystem's
 * CMD_G2CS_GODREGION_SHOW_HOST_REWARD on the shared ZoneGodRegionComponent and returning whatever
 * reply it produces.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 领取圣室王冠后
    /// </summary>
    public class CMD_G2CS_GODREGION_SHOW_HOST_REWARD : AInnerCommand
    {
        public override ushort MsgID { get => 9249; }

        public override ETTask<DData> Handle(DData args)
        {
            return ZoneGodRegionComponentSystem.CMD_G2CS_GODREGION_SHOW_HOST_REWARD(
                SingleComponent<ZoneGodRegionComponent>.Instance, args);
        }
    }
}
