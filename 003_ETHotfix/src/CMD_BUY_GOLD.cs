/*
 * Handles message 1002 by adding the num argument as gold to the player. Null args or a
 * non-positive num return success without any change.
 */
using CenterModel;
using ETModel;

namespace ETHotfix;

public class CMD_BUY_GOLD : RoleCommand
{
    public override ushort GetMsgID() => 1002;

    public override async ETTask<DData> ProcessCommand(Player player, DData args)
    {
        // 模拟充值购买金币type
        var type = args?.QueryInt("num") ?? 0;
        if (type <= 0) return ResponseUtil.Success;
        player.AddGold(type, "购买", 1);
        return ResponseUtil.Success;
    }
}
