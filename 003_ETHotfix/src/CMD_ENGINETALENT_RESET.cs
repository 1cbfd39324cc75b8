/*
 * Handles message 8982 by resetting every engine talent to level 0. It refunds item 1052 equal to
 * the sum of the per-level costs of the levels each talent held. It then recomputes attributes,
 * queues a cultivate update and logs the total level held before the reset.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 重置堡垒引擎天赋，返还所有消耗
    /// </summary>
    public class CMD_ENGINETALENT_RESET : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 8982;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            if (player.EngineTalentInfo.Level == 0)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // The total is captured before it is zeroed, so the log call still gets the pre-reset
            // value.
            int totalLevel = player.EngineTalentInfo.Level;
            player.EngineTalentInfo.Level = 0;
            int refund = 0;
            foreach (EngineTalentConfig config in EngineTalentConfigCategory.Instance.Values)
            {
                int level = player.EngineTalentInfo.GetLevel(config.Id);
                if (level > 0)
                {
                    for (int i = 0; i < level; i++)
                    {
                        // This sums Cost[0] to Cost[level-1], the same entries CMD_ENGINETALENT_UP
                        // charged. For example, level 3 with Cost {5, 10, 20} refunds 35.
                        refund += config.Cost[i];
                    }

                    player.EngineTalentInfo.SetLevel(config.Id, 0);
                }
            }

            player.GiveBonus(1052, refund, "堡垒引擎");
            player.Role.CultivateData.RefreshEngineTalent();
            player.AddExtraMessage(Extra.Cultivate, (long) Module.EngineTalent);
            TA.LogCastleEngine(player.Role, totalLevel);
            return ResponseUtil.Success;
        }
    }
}
