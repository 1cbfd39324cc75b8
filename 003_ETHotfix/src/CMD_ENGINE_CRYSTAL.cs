/*
 * Handles message 6801 by granting the one-time crystal reward of item 1013 for engine level "lv".
 * The level must be unclaimed, already reached by EngineLevel, and present in the CrystalReward
 * map, which supplies the amount.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 领取堡垒引擎等级的水晶奖励
    /// </summary>
    public class CMD_ENGINE_CRYSTAL : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 6801;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int level = args.QueryInt("lv");
            if (player.Profile.IsGotEngineCrystal(level))
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            if (player.Profile.EngineLevel < level)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            if (!EngineLevelConfigCategory.Instance.CrystalReward.TryGetValue(level, out int amount))
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // The level is marked as claimed before the grant, so a repeated request fails the
            // first check.
            player.Profile.SetGotEngineCrystal(level, true);
            player.GiveBonus(1013, amount, "堡垒引擎");
            return ResponseUtil.Success;
        }
    }
}
