/*
 * Grants every online-time reward tier the player has earned but not yet claimed, once feature 134
 * is unlocked.
 */
using ETModel;
using static ETModel.Serializer;

namespace ETHotfix
{
    public class CMD_ONLINEREWARD_GET : LegionCommand
    {
        public override ushort GetMsgID() { return 8450; }
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            if (!player.IsUnlock(134))
            {
                return ResponseUtil.CommonError("Unlock_Function");
            }
            // Earned time is the stored total plus the current session. For example, stored 600,
            // session start 1000 and now 1300 give 900, so every tier up to 900 pays out.
            int totalTime = player.Profile.OnlineRewardTotalTime + DateMgr.Game.Now - player.Profile.OnlineRewardStartTime;
            // Tiers are checked independently, so one call can claim several of them.
            foreach(var cfg in OnlineRewardConfigCategory.Instance.GetValues())
            {
                if (player.Profile.IsOnlineRewardBonusRecived(cfg.Id))
                {
                    continue;
                }
                if (totalTime >= cfg.Time)
                {
                    //领取
                    player.Role.GiveBonus(cfg.GetFirstBonus(), "在线奖励");
                    player.Profile.SetOnlineRewardBonus(cfg.Id);
                }
            }
            return ResponseUtil.Success;
        }
    }
}
