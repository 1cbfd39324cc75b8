/*
 * Handles message 9053 by raising the rod star by one, stopping at the star of GetMax. It reads
 * the config for the next star and charges that config's item cost. It then refreshes rod and
 * fishing attributes and queues cultivate updates for both modules.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_FISHING_ROD_STARUP : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 9053;
        }

        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            //鱼竿已满星返回
            if (role.FishingInfo.FishingRodStar >= FishRodStarConfigCategory.Instance.GetMax().Star)
            {
                return ResponseUtil.CommonError("Fishing_RodMaxStar");
            }
            
            //当前鱼竿星级+1
            int star = role.FishingInfo.FishingRodStar + 1;
            
            //鱼竿升星的配置
            FishRodStarConfig cost = FishRodStarConfigCategory.Instance.Get(star);
            if (cost == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            
            //是否有足够材料升级鱼竿
            if (!role.CheckCost(cost.CostItem, cost.CostCount))
            {
                return ResponseUtil.CommonError("NotEnough_Material");
            }
            
            //花费到达的材料进行升级
            role.CostItem(cost.CostItem, cost.CostCount, "钓鱼升星鱼竿");

            //鱼竿星级+1
            role.FishingInfo.FishingRodStar += 1;
            // Fishing attributes are refreshed too, matching the second cultivate message below.
            role.CultivateData.RefreshFishRodAttr();
            role.CultivateData.RefreshFishingAttr();
            
            role.AddExtraMessage(Extra.Cultivate, (long) Module.FishingRodLevel);
            role.AddExtraMessage(Extra.Cultivate, (long) Module.FishingLevel);
            return ResponseUtil.Success;
        }
    }
}
