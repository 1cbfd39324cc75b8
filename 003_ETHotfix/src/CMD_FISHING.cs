/*
 * Handles message 9050, one cast. It needs a group for the current fish farm and one item 1282 to
 * spend. It picks a quality, then a fish of that farm and quality, adds it to the role's fish
 * collection and records task progress. With "a" set, the stacked amount of that fish becomes
 * fishing exp and a sale paid in item 1280, plus any extra bonus. The reply carries the fish id,
 * size, levels gained, price and whether the fish was new.
 */
using System;
using ETModel;

namespace ETHotfix
{
    public class CMD_FISHING : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 9050;
        }

        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            bool upper = args.QueryBoolean("a");
            
            //鱼塘等级的配置
            GroupConfig group = FishFarmConfigCategory.Instance.GetGroup(role.FishingInfo.FishFarm);
            if (group == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            if (!role.CheckCost(1282, 1))
            {
                return ResponseUtil.CommonError("NotEnough_Bait");
            }
            
            role.CostItem(1282, 1, "钓鱼");
            bool newFish = false;
            int dollar = 0;

            role.FishingInfo.FishTime++;
            int quality = 0;
            // FishTime is a pity counter. When it reaches 50 it forces quality 4 and resets to 0,
            // and a random result at Red or above also resets it.
            if (role.FishingInfo.FishTime >= 50)
            {
                quality = 4;
                role.FishingInfo.FishTime = 0;
            }
            else
            {
                quality = FishRateConfigCategory.Instance.GetRandomQuality(role.FishingInfo.FishingRodLevel);
                if (quality.IsQualityGreaterOrEqual(Quality.Red))
                {
                    role.FishingInfo.FishTime = 0;
                }
            }
            
            int id = FishConfigCategory.Instance.GetRandomFish(role.FishingInfo.FishFarm, quality);
            FishConfig config = FishConfigCategory.Instance.Get(id);

            //背包中是否有鱼，如果没有鱼则创建，否则+1
            FishEns fish = role.Fishs.Get(id);
            if (fish == null)
            {
                // A first catch creates the entry, then refreshes fish attributes and notifies the
                // client, because the collection changed.
                fish = role.Fishs.New(id.ToString(), new DData()) as FishEns;
                role.CultivateData.RefreshFishsAttr();
                role.AddExtraMessage(Extra.Cultivate, (long) Module.Fish);
                
                newFish = true;
            }

            fish.Amount++;
            int size = config.GetFishSize();
            // This keeps the largest size ever caught for this fish.
            fish.FishSize = Math.Max(fish.FishSize, size);
            
            role.AddTaskRecord(TaskType.FishGain);
            role.AddDailyTaskProg(DailyTaskType.Fish, 1);
            
            //记录下总鱼的卖钱价格
            fish.FishPrice = config.GetFishPrice();
            int price = fish.FishPrice;

            int level = 0;
            if (upper)
            {
                // All stacked fish are consumed. For example, Amount 4 passes 4 to both exp calls
                // and sums four prices: the one set above plus 3 more rolls in the loop.
                int baitCount = fish.Amount;
                fish.Amount = 0;
                fish.AddFishExp(baitCount);
                level += role.FishingInfo.AddExp(baitCount);
                
                //随机n条鱼的+（卖价）
                for (int i = 1; i < baitCount; i++)
                {
                    price += config.GetFishPrice();
                }
                
                //钓鱼肯定会有卖价
                role.GiveBonus(1280, price, "卖鱼", 1);
                
                //检查附加奖励是否为空，如果不为空才发放
                var bonuses = config.GetExtBonus();
                // The extra bonus is granted only when both its id and its count are positive.
                if (bonuses.id > 0 && bonuses.num > 0)
                {
                    role.GiveBonus(bonuses.id, bonuses.num, "卖鱼", 1);
                }

                fish.FishPrice = 0;

                if (level > 0)
                {
                    role.CultivateData.RefreshFishingAttr();
                    role.AddExtraMessage(Extra.Cultivate, (long) Module.FishingLevel);
                }
            }
            
            return new DData("id", fish.FishId, "s", size, "level", level, "d", dollar, "p", price, "n", newFish);
        }
    }
}
