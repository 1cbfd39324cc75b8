/*
 * Handles message 6051, buying 1 or 10 of token item 1201 with diamonds. Any other num returns
 * Data_Error.
 */
using CenterModel;
using ETModel;

namespace ETHotfix;

public class CMD_DRAW_BUYTOKEN : RoleCommand
{
    public override ushort GetMsgID() => 6051;

    public override async ETTask<DData> ProcessCommand(Player player, DData args)
    {
        var num = args.QueryInt("num");
        switch (num)
        {
            case 1:
            case 10:
            {
                // One token costs 250 diamonds, while ten cost 2200 instead of 2500. Each pack
                // size counts toward its own daily record, 1005 or 1006, and is refused once that
                // record reaches 100.
                var needDiamond = 250 * num;
                var dailyRecordId = 1005;
                if (num == 10)
                {
                    needDiamond = 2200;
                    dailyRecordId = 1006;
                }
                // All three checks run before diamonds are spent or the record is added, so a
                // rejected request changes nothing.
                if(!player.CheckDiamond(needDiamond)) return ResponseUtil.CommonError("Draw_BuyToken_NotEnough_Diamond");
                if(player.GetDailyRecord(dailyRecordId) >= 100) return ResponseUtil.CommonError("Draw_BuyToken_Limit");
                if(!player.CheckBagAmount(1201, num)) return ResponseUtil.CommonError("Bag_Full");
                player.UseDiamond(needDiamond, "购买招募令");
                player.AddDailyRecord(dailyRecordId, 1);
                player.GiveBonus(1201, num, "购买招募令");
                return ResponseUtil.Success;
            }
        }

        return ResponseUtil.CommonError("Data_Error");
    }
}
