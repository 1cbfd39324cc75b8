/*
 * Handles message 9051 by buying "Amount" bait at the GetBaitCost unit price, up to the remaining
 * GetBaitBuyCount. The purchase count is raised, diamonds are charged and item 1282 is granted.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_FISHING_BUY : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 9051;
        }

        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            int won = args.QueryInt("Amount");
            if (won <= 0)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            int canBuyCount = role.FishingInfo.GetBaitBuyCount();
            if (won > canBuyCount)
            {
                return ResponseUtil.CommonError("Fishing_NotBuyCount");
            }

            int sigleCost = role.FishingInfo.GetBaitCost();
            // The total price is the unit price times the amount. For example, a unit price of 20
            // and 3 bait checks and charges 60 diamonds.
            if (!role.CheckDiamond(sigleCost * won))
            {
                return ResponseUtil.CommonError("NotEnough_Diamond");
            }
            
            role.FishingInfo.BaitBuyCount += won;
            role.UseDiamond(sigleCost * won, "钓鱼购买鱼饵");
            role.GiveBonus(1282, won, "钓鱼购买鱼饵");

            return ResponseUtil.Success;
        }
    }
}
