/*
 * Starts a job trial battle. After checking the job type, that the level is the next one and that
 * a battle count remains, a new seed is generated, returned to the client and registered with
 * AddBattle. Nothing is spent here; the count and level change only when the settle commands
 * handle a win.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 职业试炼开始战斗
    /// </summary>
    public class CMD_JOBTRIAL_START_BATTLE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 9650;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int jobType = args.QueryInt("jt");
            if (jobType != player.JobTrialInfo.GetBattleType())
            {
                return ResponseUtil.CommonError("JobTrial_BattleChange");
            }

            var level = args.QueryInt("lv");
            if (level != player.JobTrialInfo.GetBattleLevel(jobType) + 1)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            if (player.JobTrialInfo.BattleCount <= 0)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            DData response = new DData();
            long seed = IdGenerater.GenerateId();
            response.Set("seed", seed);

            BattleType type = BattleType.JobTrial;

            var battleCfg = JobTrialInfoExtension.GetBattleId(jobType, level);
            // The team layout follows the length of the battle config: one entry or none registers
            // a single-player battle, and more registers a team battle plus a player-camp team.
            if (battleCfg.Length <= 1)
            {
                player.AddBattle(type, seed, TeamType.JobTrial_SinglePlayers);
            }
            else
            {
                player.AddBattle(type, seed, TeamType.JobTrial_TeamBattle);
                player.AddBattleTeam(type, BattleCamp.Player, TeamType.JobTrial_TeamPlayer);
            }

            return response;
        }
    }
}
