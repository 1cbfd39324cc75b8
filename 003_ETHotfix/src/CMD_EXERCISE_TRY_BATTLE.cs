/*
 * Handles message 6600. While the ExerciseStart theme is open and the config id exists, it returns
 * a freshly generated id from IdGenerater as "seed" for the battle. No player state is changed.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_EXERCISE_TRY_BATTLE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 6600;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var theme = player.Role.GetThemeByType(ThemeType.ExerciseStart);
            if (theme == null || !theme.IsOpening())
            {
                return ResponseUtil.CommonError("Activity_Expired");
            }
            
            int configId = args.QueryInt("configId");
            var config = ExerciseDataConfigCategory.Instance.Get(configId);
            if (config == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            long seed = IdGenerater.GenerateId();
            return new DData("seed", seed);
        }
    }
}
