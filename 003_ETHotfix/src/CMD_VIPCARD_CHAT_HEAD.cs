/*
 * Gives chat frame 37006 and head frame 36048 (message 1225), but only to a player holding both
 * the month card and the season card. Each item is given only if not already owned, so repeat
 * calls add nothing.
 */
using ETModel;
using static ETModel.Serializer;

namespace ETHotfix
{
    public class CMD_VIPCARD_CHAT_HEAD : RoleCommand
    {
        public override ushort GetMsgID() { return 1225; }
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            if(!player.IsInMonthCard() || !player.IsInSeasonCard())
            {
                return ResponseUtil.CommonError("");
            }
            if (!player.Profile.HasChatFrame(37006))
            {
                player.GiveBonus(37006, 1, "月卡头像框气泡");
            }
            if (!player.Profile.HasHeadFrame(36048))
            {
                player.GiveBonus(36048, 1, "月卡头像框气泡");
            }

            return ResponseUtil.Success;
        }
    }
}
