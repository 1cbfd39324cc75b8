/*
 * Handles message 6602 by claiming an exercise reward config while the ExerciseStart theme is
 * open. GetExerciseReceive fills current and max. Bonuses are granted, and the reward flagged,
 * only when it is not yet claimed and current equals max.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class CMD_EXERCISE_GER_REWARD : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 6602;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var theme = player.Role.GetThemeByType(ThemeType.ExerciseStart);
            if (theme == null || !theme.IsOpening())
            {
                return ResponseUtil.CommonError("Activity_Expired");
            }

            int configId = args.QueryInt("configId");
            ExerciseRewardConfig config = ExerciseRewardConfigCategory.Instance.Get(configId);
            if (config == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
                
            // A repeat or premature claim still returns Success, with nothing granted.
            if (!player.IsExerciseReward(config.Id))
            {
                int current = 0;
                int max = 0;
                player.GetExerciseReceive(config, ref current, ref max);
                // For example, current 3 and max 5 grants nothing, while 5 and 5 grants the
                // bonuses.
                if (current == max)
                {
                    List<BonusInfo> bonusInfos = config.GetBonusInfos();
                    for (int i = 0; i < bonusInfos.Count; i++)
                    {
                        player.GiveBonus(bonusInfos[i].ClassId, bonusInfos[i].Amount, "战斗演习");
                    }

                    player.Profile.SetExerciseReward(config.Id, true);
                }
            }
            
            return ResponseUtil.Success;
        }
    }
}
