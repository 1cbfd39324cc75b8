/*
 * Handles message 8415. It turns the stored GuardenBonus map of item-id keys and counts into bonus
 * entries and grants them. It then clears both GuardenBonus and ArrestedList, so a second call
 * hits the null check and fails.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class CMD_DICEMAP_GET_GUARDEN_REWARD : RoleCommand
    {
        public override ushort GetMsgID() => 8415;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            if (player.DiceMapInfo.GuardenBonus == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            List<BonusInfo> bonusInfos = new List<BonusInfo>();
            foreach (var item in player.DiceMapInfo.GuardenBonus)
            {
                // Keys are parsed with int.Parse, so a non-numeric key throws here.
                bonusInfos.Add(BonusInfo.Build(int.Parse(item.Key), (int) item.Value, 0));
            }
            player.Role.GiveBonus(bonusInfos, "骰子玩法");
            player.DiceMapInfo.GuardenBonus = null;
            player.DiceMapInfo.ArrestedList = null;
            return ResponseUtil.Success;
        }
    }
}
