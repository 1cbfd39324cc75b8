/*
 * Handles message 6601, which reports the end of an exercise battle while the ExerciseStart theme
 * is open. On a win for a valid config that is unlocked and not yet completed, it grants the
 * config's bonuses and marks the config completed. A loss, or a win that passes those checks, is
 * then logged.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class CMD_EXERCISE_BATTLE_OVER : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 6601;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var theme = player.Role.GetThemeByType(ThemeType.ExerciseStart);
            if (theme == null || !theme.IsOpening())
            {
                return ResponseUtil.CommonError("Activity_Expired");
            }
            
            int configId = args.QueryInt("configId");
            ExerciseDataConfig config = ExerciseDataConfigCategory.Instance.Get(configId);
            if (config == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            bool isWin = args.QueryBoolean("isWin");
            if (isWin)
            {
                // An already-completed or still-locked stage returns Success without rewards or
                // logging, so repeated win reports grant bonuses only once.
                if (player.IsExercise(configId))
                {
                    return ResponseUtil.Success;
                }
                
                if (!config.CheckUnlock(player))
                {
                    return ResponseUtil.Success;
                }
                
                List<BonusInfo> bonusInfos = config.GetBonusInfos();
                for (int i = 0; i < bonusInfos.Count; i++)
                {
                    player.GiveBonus(bonusInfos[i].ClassId, bonusInfos[i].Amount, "战斗演习", 1);
                }

                // Marking the stage after the grants is what lets IsExercise stop later duplicate
                // reports.
                player.Profile.SetExercise(config.Id, true);
                player.Role.AddTaskRecord(TaskType.ExerciseNotEvaluate, config.Id);
            }

            TA.LogExercise(player.Role, config.Type, config.Level, config.Id, isWin);
            return ResponseUtil.Success;
        }
    }
}
