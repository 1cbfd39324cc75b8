/*
 * Handles message 9059. It raises an owned fish's level by comparing its accumulated FishExp
 * against per-level Exp thresholds from FishConfig, stops at the config's max level, and then
 * refreshes fish attributes.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_FISHING_FISH_UPGRADE : RoleCommand
	{
		public override ushort GetMsgID() { return 9059; }

		public override async ETTask<DData> ProcessCommand(Role role, DData args)
		{
            int id = args.QueryInt("id", 0);
            FishEns ens = role.Fishs.Get(id);
            if (ens == null)
            {
                return ResponseUtil.CommonError(TextID.Data_Error);
            }
            FishConfig config = FishConfigCategory.Instance.Get(id);
            FishQualityAttrConfig attrConfig = config.GetAttrConfig(ens.FishLevel);
            int maxLevel = config.GetMaxLevel();
            if(ens.FishLevel >= maxLevel)
            {
                return ResponseUtil.CommonError(TextID.Fishing_Fish_MaxLevel);
            }
            else
            {
                if(ens.FishExp < attrConfig.Exp)
                {
                    return ResponseUtil.CommonError(TextID.NotEnough_Material);
                }
                else
                {
                    // FishExp is never deducted, so the loop compares the same total against each
                    // next level's Exp and can gain several levels at once. Example: thresholds
                    // 10, 30 and 50 at levels 1, 2 and 3 with FishExp 35 take level 1 to level 3.
                    do
                    {
                        ens.FishLevel += 1;
                        // Reaching the cap ends the loop before a config is fetched for the capped
                        // level, so no threshold is checked at maxLevel.
                        if(ens.FishLevel >= maxLevel)
                        {
                            break;
                        }
                        attrConfig = config.GetAttrConfig(ens.FishLevel);
                    } while (ens.FishExp >= attrConfig.Exp);
                }
            }
            role.CultivateData.RefreshFishsAttr();
            role.AddExtraMessage(11, 42L);
            return ResponseUtil.Success;
        }
    }
}
