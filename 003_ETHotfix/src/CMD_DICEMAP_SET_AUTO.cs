/*
 * Handles message 8410. It flips AutoMove on each call while DiceMapAuto is unlocked, and success
 * is returned either way.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_DICEMAP_SET_AUTO : RoleCommand
    {
        public override ushort GetMsgID() => 8410;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            if (player.IsUnlock(UnlockKind.DiceMapAuto))
            {
                player.DiceMapInfo.AutoMove = !player.DiceMapInfo.AutoMove;
            }
            return ResponseUtil.Success;
        }
    }
}
