/*
 * Handles messages 1551 and 1552. Each takes a Player, forwards player.Role and the args to the
 * matching GiftPackComponentSystem method on the shared GiftPackComponent, and returns that task
 * unawaited.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 特殊礼包购买
    /// </summary>
    public class CMD_GIFTPACK_CUSTOM : RoleCommand
    {
        public override ushort GetMsgID() { return 1551; }

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            // Only player.Role is passed, so the component method works from the role and not from
            // the Player.
            return GiftPackComponentSystem.CMD_GIFTPACK_CUSTOM(SingleComponent<GiftPackComponent>.Instance,player.Role, args);
        }
    }
    /// <summary>
    /// 推送列表请求
    /// </summary>
    public class CMD_GIFTPACK_PUSH : RoleCommand
    {
        public override ushort GetMsgID() { return 1552; }

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return GiftPackComponentSystem.CMD_GIFTPACK_PUSH(SingleComponent<GiftPackComponent>.Instance, player.Role, args);
        }
    }
}
