/*
 * Sells every fish stack a role holds, paying for each fish separately, granting fishing
 * experience, and returning the levels gained and the total payout.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_FISHING_SELL : RoleCommand
	{
		public override ushort GetMsgID() { return 9057; }

		public override async ETTask<DData> ProcessCommand(Role role, DData args)
		{
            int lvl = 0;
            int price = 0;
			foreach(FishEns ens in role.Fishs.Values)
            {
                // Saved before Amount is zeroed below, since the experience grants and the
                // per-fish loop still need the original count.
                int amount = ens.Amount;
                if(ens.Amount>0)
                {
                    FishConfig fishConfig = FishConfigCategory.Instance.Get(ens.FishId);
                    // Only the first fish uses a stored price; e.g. amount 3, FishPrice 50 and a
                    // config price of 40 give 50+40+40=130.
                    int unitPrice = ens.FishPrice > 0 ? ens.FishPrice : fishConfig.GetFishPrice();
                    ens.Amount = 0;
                    ens.AddFishExp(amount);
                    // AddExp's return is summed as the levels gained across all stacks.
                    lvl += role.FishingInfo.AddExp(amount);
                    role.GiveBonus(1280, unitPrice, "卖鱼", 101);
                    // Cleared so the stored price is not reused on the next sale.
                    ens.FishPrice = 0;
                    price += unitPrice;
                    var (extID, extPrice) = fishConfig.GetExtBonus();
                    bool extBonus = extID > 0 && extPrice > 0;
                    if (extBonus)
                    {
                        role.GiveBonus(extID, extPrice, "卖鱼", 101);
                    }
                    for(int i = 1; i < amount; ++i)
                    {
                        unitPrice = fishConfig.GetFishPrice();
                        role.GiveBonus(1280, unitPrice, "卖鱼", 101);
                        price += unitPrice;
                        // Each further fish also gives the extra bonus, as the first one did above.
                        if (extBonus)
                        {
                            role.GiveBonus(extID, extPrice, "卖鱼", 101);
                        }
                    }
                }
            }
            // Attributes refresh once after all stacks, and only if some level was gained.
            if(lvl > 0)
            {
                role.CultivateData.RefreshFishingAttr();
                role.AddExtraMessage(11, 41L);
            }
            DData ret = new DData();
            ret.Set("level", lvl);
            ret.Set("c", price);
            return ret;
        }
    }
}
