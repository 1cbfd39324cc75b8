/*
 * Handles message 6102 by calling ExploreBalance on the player's role with the request's "force"
 * flag, then returning Success.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 刷新探索列表
    /// </summary>
    public class CMD_EXPLORE_REFRESH : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 6102;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            Role role = player.Role;
            bool force = args.QueryBoolean("force");
            role.ExploreBalance(force);
            return ResponseUtil.Success;
        }
    }
}
