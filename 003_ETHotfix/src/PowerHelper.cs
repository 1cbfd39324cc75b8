/*
 * Computes combat power by building teams or temporary battles from DData and reading TotalPower.
 * The fragment overload reuses one team created in OnCreate, so each call overwrites that team's
 * data. The other team overload builds and disposes a fresh team per call. The tower, castle peak
 * and trial overloads each create a battle through BattleMgr, read the enemy team's power, then
 * mark the battle ready to exit and set it to LoseOver.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 战力
    /// </summary>
    public class PowerHelper : SingleComponent<PowerHelper>
    {
        private BattleTeamData m_TempTeam;

        protected override void OnCreate()
        {
            base.OnCreate();
            // Created once here and reused by every fragment-power call, so those calls share this
            // team's state.
            m_TempTeam = TeamData.Create<BattleTeamData>(this, BattleMgr.TempBattle, BattleCamp.Player);
        }
        /// <summary>
        /// 计算碎片战力
        /// </summary>
        public long CalculatePower(long actorId, DData robotInfo, int shape = 0)
        {
            // Writes TeamType into the caller's robotInfo, so the passed object is changed.
            robotInfo.SetInt("TeamType", 101);
            DData data = new DData("team", robotInfo, "ActorId", actorId, "Shape", shape);
            m_TempTeam.SetData(data);
            m_TempTeam.Refresh();
            return m_TempTeam.TotalPower;
        }
        /// <summary>
        /// 计算队伍战力
        /// </summary>
        public long CalculatePower(DData teamData, BattleCamp camp = BattleCamp.Player)
        {
            BattleTeamData team = TeamData.Create<BattleTeamData>(this, BattleMgr.TempBattle, camp);
            team.SetData(teamData);
            team.Refresh();
            long power = team.TotalPower;
            // The temporary team is disposed after its power is read, so nothing stays behind
            // between calls.
            team.Dispose();
            return power;
        }
        /// <summary>
        /// 计算生存战场战力
        /// </summary>
        public long CalculateTowerPower(DData teamData, int save)
        {
            TowerBattleField battleField = SingleEntity<BattleMgr>.Instance.CreateBattle<TowerBattleField>(0L, null);
            SingleEntity<BattleMgr>.Instance.BattleProcess.CreateTeam(battleField, teamData, true);
            long power = battleField.EnemyTeam.TotalPower;

            // The battle exists only to compute power; flagging it for exit and losing it ends it.
            battleField.BattleInfo.Other.SetBoolean("ReadyExit", true);
            battleField.SetBattleState(BattleState.LoseOver);

            string powerStr = power.ToString();
            // Keeps the leading length - save digits and zeroes the last save digits, for example
            // 123456 with save 2 gives "123400". Powers with no more than save digits are returned
            // as they are.
            if (powerStr.Length > save)
            {
                int zeroNum = powerStr.Length - save;
                string newPowerStr = string.Empty;
                for (int n = 0; n < powerStr.Length; n++)
                {
                    if (zeroNum > 0)
                    {
                        newPowerStr += powerStr[n].ToString();
                        zeroNum--;
                    }
                    else
                        newPowerStr += "0";
                }

                long number = power;
                // If parsing fails, the unrounded power is returned.
                if (long.TryParse(newPowerStr, out number))
                    return number;
            }
            return power;
        }
        /// <summary>
        /// 计算巅峰对决战场战力
        /// </summary>
        public long CalculateCastlePeak(DData teamData)
        {
            CastlePeakBattleField battleField = SingleEntity<BattleMgr>.Instance.CreateBattle<CastlePeakBattleField>(0L, null);
            SingleEntity<BattleMgr>.Instance.BattleProcess.CreateTeam(battleField, teamData, true);
            long power = battleField.EnemyTeam.TotalPower;

            battleField.BattleInfo.Other.SetBoolean("ReadyExit", true);
            battleField.SetBattleState(BattleState.LoseOver);

            return power;
        }
        /// <summary>
        /// 计算试炼战场的战力
        /// </summary>
        public long CalculateJobTrial(DData teamData)
        {
            JobTrialBattleField battleField = SingleEntity<BattleMgr>.Instance.CreateBattle<JobTrialBattleField>(0L, null);
            SingleEntity<BattleMgr>.Instance.BattleProcess.CreateTeam(battleField, teamData, true);
            long power = battleField.EnemyTeam.TotalPower;

            battleField.BattleInfo.Other.SetBoolean("ReadyExit", true);
            battleField.SetBattleState(BattleState.LoseOver);

            return power;
        }
    }
}
