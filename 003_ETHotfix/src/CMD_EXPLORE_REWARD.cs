/*
 * Handles message 6101. If exploring is unlocked and the role's Explore data is not empty,
 * ExploreBonus settles the rewards. An empty state returns Success without calling it.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 领取奖励，结算所有奖励.
    /// </summary>
    public class CMD_EXPLORE_REWARD : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 6101;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            Role role = player.Role;
            if (!role.IsUnlock(UnlockKind.Explore))
            {
                return ResponseUtil.CommonError("Unlock_Function");
            }
            
            if (role.Explore.IsEmpty())
            {
                return ResponseUtil.Success;
            }
            
            role.ExploreBonus();
            return ResponseUtil.Success;
        }
    }
}
