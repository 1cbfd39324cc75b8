/*
 * Runs a job trial battle: m_JobType comes from OnConfig, from saved data on reconnect, or from
 * preload data. On entry it logs chapter, level and job, and gives the player camp HP, attack and
 * defence percent bonuses for that job, with Guardian also boosting Vanguard. Enemy teams are
 * built from a per-job scene and the trial's battle id list, for at most two waves.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public class JobTrialBattleField: PlayerBattleField
	{
		public int m_JobType;
		public override BattleType BattleType => BattleType.JobTrial;

		/// <summary>
		/// 是否开打前结算模式(跳过战斗阶段)
		/// </summary>
		public override bool IsWaitJump => BeforeBattleResult;

		public override bool CloseTacticsSet => true;

		public override bool AutoPlayerTeam => false;
		public override bool IsMoveEnter => true;
		public override bool IsIndependentContinue => true;
		public override bool OverIfAnyFail => true;
		public override bool BeforeBattleResult => true;
		
		protected override void OnEnterBattle()
		{
			// Log values are written before the base call runs.
			FillLogDb.SetInt("cpt", BattleInfo.Chapter);
			FillLogDb.SetInt("lv", BattleInfo.Level);
			FillLogDb.SetInt("jobtype", m_JobType);
			base.OnEnterBattle();
			BattleTime = 180;
			var jobList = new List<string>();
			switch ((UnitJob)m_JobType)
			{
				case UnitJob.Mage: jobList.Add("Mage"); break;
				case UnitJob.Summoner: jobList.Add("Summoner"); break;
				case UnitJob.Archer: jobList.Add("Archer"); break;
				// Only these four jobs produce bonuses; any other job type adds none.
				case UnitJob.Guardian: jobList.Add("Guardian"); jobList.Add("Vanguard"); break;
			}

			foreach (var job in jobList)
			{
				// All three attributes get the same CommonConfig.JobTrialBattleAddtiton value in
				// the PlayerAddition group.
				RefreshCampAttr(BattleCamp.Player, $"{job}HpPercentPlus", CommonConfig.JobTrialBattleAddtiton, (int)AttrType.PlayerAddition);
				RefreshCampAttr(BattleCamp.Player, $"{job}AtkPercentPlus", CommonConfig.JobTrialBattleAddtiton, (int)AttrType.PlayerAddition);
				RefreshCampAttr(BattleCamp.Player, $"{job}DefendPercentPlus", CommonConfig.JobTrialBattleAddtiton, (int)AttrType.PlayerAddition);
			}
		}

		protected override void OnConfig(object args)
		{
			if (args == null)
			{
				return;
			}

			// Only the first element of the int array is used as the job type.
			var array = (int[])args;
			m_JobType = array[0];
		}

		/// <summary>
		/// 填充数据(重连)
		/// </summary>
		/// <param name="data"></param>
		public override void FillData(DData data)
		{
			base.FillData(data);
			BattleInfo.Chapter = data.QueryInt("cpt");
			BattleInfo.Level = data.QueryInt("lv");
			m_JobType = data.QueryInt("jobtype");
		}

		/// <summary>
		/// 填充数据(预加载)
		/// </summary>
		/// <param name="data"></param>
		public override void PreFillOtherData(DData data)
		{
			base.PreFillOtherData(data);
			BattleInfo.Chapter = data.QueryInt("cpt");
			BattleInfo.Level = data.QueryInt("lv");
			m_JobType = data.QueryInt("jobtype");
		}

		/// <summary>
		/// 获取数据(生成玩家)
		/// </summary>
		/// <param name="battleCamp"></param>
		/// <param name="wave"></param>
		/// <returns></returns>
		public override DData GetTeamDb(BattleCamp battleCamp, int wave = 1)
		{
			if (battleCamp == BattleCamp.Enemy)
			{
				// Waves beyond the second produce no enemy team.
				if (wave > 2)
				{
					return null;
				}
				// Scene stays 0 for a job not listed below.
				var scene = 0;
				switch ((UnitJob)m_JobType)
				{
					case UnitJob.Mage: scene = 300000; break;
					case UnitJob.Summoner: scene = 320000; break;
					case UnitJob.Archer: scene = 340000; break;
					case UnitJob.Guardian: scene = 360000; break;
				}

				var battle = JobTrialInfoExtension.GetBattleId(m_JobType, BattleInfo.Level);
				// A trial level with fewer battle ids than the wave number also yields no team.
				if (battle.Length < wave)
				{
					return null;
				}
				
				var config = SingleComponent<LevelHelper>.Instance.GetLevel(scene, battle[wave - 1]);
				var team = SingleComponent<LevelHelper>.Instance.GetLevelTeam(config);
				// The wave number is stored on the team data; a missing level team passes through
				// as null.
				team?.SetInt("wave", wave);
				return team;
			}

			return base.GetTeamDb(battleCamp, wave);
		}

		/// <summary>
		/// 获取数据(生成玩家)
		/// </summary>
		/// <param name="battleCamp"></param>
		/// <param name="wave"></param>
		/// <returns></returns>
		public override DData GetFullTeamDb(BattleCamp battleCamp, int wave = 1)
		{
			if (battleCamp == BattleCamp.Enemy)
			{
				var db = GetTeamDb(battleCamp, wave);
				if (db == null)
				{
					return null;
				}

				// Wraps the enemy team under the "team" key; a null team gives null instead.
				return new DData("team", db);
			}
            
			return base.GetFullTeamDb(battleCamp, wave);
		}
	}
}
