/*
 * Handles message 9052 by raising the rod level by one, paying the cost in the config for the
 * current level. A missing config for that level means the rod is at its maximum. The rod level is
 * also capped by RodLevel from the fishing level's config.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_FISHING_ROD_UPGRADE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 9052;
        }

        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            int level = role.FishingInfo.FishingRodLevel;
            // The cost row is keyed by the current level, unlike the star command, which looks up
            // the target star.
            FishRodLevelConfig cost = FishRodLevelConfigCategory.Instance.Get(level);
            //鱼竿已达最大等级
            if (cost == null)
            {
                return ResponseUtil.CommonError("Fishing_RodMaxLevel");
            }
            
            //鱼竿等级不能大于鱼等级可强化等级
            int maxLevel = FishLevelConfigCategory.Instance.Get(role.FishingInfo.FishingLevel).RodLevel;
            if (level > maxLevel)
            {
                return ResponseUtil.CommonError("Fishing_Flv_Lock");
            }

            //是否有足够材料升级鱼竿
            if (!role.CheckCost(cost.CostItem, cost.CostCount))
            {
                return ResponseUtil.CommonError("NotEnough_Material");
            }
            
            //花费到达的材料进行升级
            role.CostItem(cost.CostItem, cost.CostCount, "钓鱼升级鱼竿");

            //鱼竿等级+1
            role.FishingInfo.FishingRodLevel += 1;
            role.CultivateData.RefreshFishRodAttr();
            role.AddExtraMessage(Extra.Cultivate, (long) Module.FishingRodLevel);
            return ResponseUtil.Success;
        }
    }
}
