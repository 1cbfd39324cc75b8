/*
 * Runs a home-guard battle on top of the normal battle field. It reads the endless-mode flag and
 * enemy level from the battle data, and on entry it resets hero levels, equipment slots and the
 * reinforcement score. On load it refreshes hero skill cooldowns and starts an asynchronous
 * spawner. The spawner flattens every wave's enemy configs into timed load entries, sorts them,
 * then walks them frame by frame, advancing Progress and creating enemy units whose deaths feed
 * the reinforcement score. Public methods then raise hero levels, upgrade equipment and report
 * reinforcement state during the fight, all through these private fields.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public class HomeGuardBattleField: NormalBattleField
	{
		/// <summary>
		/// 是否无尽模式
		/// </summary>
		public bool IsEndless;
		/// <summary>
		/// 敌人等级(无尽模式下使用)
		/// </summary>
		public int EnemyLevel;
		/// <summary>
		/// 单位等级上限
		/// </summary>
		private const int MaxUnitLevel = 5;
		/// <summary>
		/// 援军分数
		/// </summary>
		private int m_AssistScore;
		/// <summary>
		/// 援军级别
		/// </summary>
		private int m_AssistLevel;

		public override BattleType BattleType => BattleType.HomeGuard;
		public override TeamType TeamType => TeamType.Player;

		protected override void OnAwake()
		{
			base.OnAwake();
		}

		protected override void OnEnterBattle()
		{
			base.OnEnterBattle();
			BattleTime = 500;
			FillLogDb.SetBoolean("isEndless", IsEndless);
			FillLogDb.SetInt("enemyLevel", EnemyLevel);
			// The dictionaries are rebuilt so nothing carries over from an earlier battle; only
			// heroes get a level entry, starting at 1, so UpdateUnitLevel returns false and
			// GetUnitLevel returns 0 for any other unit.
			m_Equip = new Dictionary<int, int>();
			m_UnitLevel = new Dictionary<long, int>();
			foreach (var unitData in PlayerTeam.GetUnitDatas())
			{
				if (unitData.IsHero)
				{
					m_UnitLevel[unitData.UnitIID] = 1;
				}
			}
			//重置增加数量
			m_AssistScore = 0;
			//重置当前援军等级
			m_AssistLevel = 0;
		}

		/// <summary>
		/// 填充数据
		/// </summary>
		/// <param name="data"></param>
		public override void FillData(DData data)
		{
			base.FillData(data);
			// OnEnterBattle copies these two values into FillLogDb, so they must be filled before
			// the battle is entered.
			IsEndless = data.QueryBoolean("isEndless");
			EnemyLevel = data.QueryInt("enemyLevel");
		}

		/// <summary>
		/// 关卡加载
		/// </summary>
		protected override void OnLoad()
		{
			//刷新英雄技能CD
			foreach (var unitData in PlayerTeam.GetUnitDatas())
			{
				if (unitData.IsHero)
				{
					var subUnit = PlayerTeam.GetSubUnit(unitData.UnitIID);
					if (subUnit != null)
					{
						// Group key 203 is also where UpdateUnitLevel puts the max-level
						// AtkPercent bonus on the same sub-unit battle data.
						subUnit.BattleData.Groups.Refresh(203L, "SkillCD", CommonConfig.HomeGuardCd);
					}
				}
			}

			// Started without awaiting, so OnLoad returns before any enemy spawns; cancellation
			// goes through LoadToken.
			LoadLevelByHomeGuard().Coroutine();
		}

		/// <summary>
		/// 创建自己
		/// </summary>
		/// <param name="isEnemy"></param>
		public override TeamData CreateTeam(DData data, bool isEnemy)
		{
			var team = GetTeam(isEnemy);
			// Any existing team on this side is removed first; campNo is clamped to at least 1, so
			// a missing or zero value becomes camp 1.
			RemoveTeam(team);
			var battleCamp = isEnemy ? BattleCamp.Enemy : BattleCamp.Player;
			var fightCamp = GetFightCamp(battleCamp);
			var homeTeam = TeamData.Create<HomeGuardTeamData>(this, this, battleCamp);
			homeTeam.SetFightCamp(fightCamp, Math.Max(1, data.QueryInt("campNo")));
			team = homeTeam;
			team.SetData(data);
			team.Refresh();
			if (isEnemy)
			{
				EnemyTeam = team as BattleTeamData;
			}
			else
			{
				PlayerTeam = team as BattleTeamData;
			}

			DamageCount?.RefreshTeam(team);
			return team;
		}
		
		/// <summary>
		/// 读取关卡
		/// </summary>
		/// <returns></returns>
		private async ETVoid LoadLevelByHomeGuard()
		{
			Dictionary<LevelDetailConfig, IntArray> randomTime = null;
			// Frees the per-config random delay arrays and nulls the map, so a second call does
			// nothing. It is registered on LoadToken so a cancelled load also frees them.
			void Dispose()
			{
				if (randomTime != null)
				{
					foreach (var value in randomTime.Values)
					{
						value.Dispose();
					}

					randomTime = null;
				}
			}

			try
			{
				var intervalTime = FixHelper.MicroSec(LevelConfig.Interval);
				var preProgress = Fix64.zero;
				randomTime = new Dictionary<LevelDetailConfig, IntArray>();
				// LoadLevel fills randomTime with per-unit random delay offsets, and its return
				// value sets the enemies' maximum HP.
				SetEnemyMaxHp(LoadLevel(ExtMonsterLv, LevelDict, randomTime, out var progress));
				progress += (LevelConfig.Wave - 1) * intervalTime / 1000;
				LoadToken.Token.Register(Dispose);
				
				var isSuccess = await BattleInfo.PreloadBattle();
				if (!isSuccess)
				{
					return;
				}
				
				// Default pause before finishing in loop mode; a team config with a Delay
				// overrides it with its first delay.
				long loopTime = 5000;
				EnemyLv = 0;
				var loadList = new List<BattleLoadInfo>();
				Dictionary<int, long> waveTimeDict = new Dictionary<int, long>();
				var totalTime = 0;
				var firetime = 0;
				for (int i = 1; i <= LevelConfig.Wave; i++)
				{
					if (LevelDict.ContainsKey(i))
					{
						var levelDetailList = LevelDict[i];
						// maxTime starts at this wave's start time and grows to its latest spawn
						// time; waves missing from LevelDict get no waveTimeDict entry.
						var maxTime = totalTime;
						waveTimeDict[i] = 0;

						for (var j = 0; j < levelDetailList.Count; j++)
						{
							var config = levelDetailList[j];
							if (config.IsTeam)
							{
								if (config.Delay.Length > 0)
								{
									loopTime = FixHelper.MicroSec(config.Delay[0]);
								}
							}
							else 
							{
								// EnemyLv comes from the first normal-monster config met across
								// all waves.
								if (EnemyLv == 0)
								{
									var countConfig = UnitConfigCategory.Instance.Get(config.UnitID);
									if (countConfig != null && countConfig.MonsterType == MonsterType.Orchin)
									{
										EnemyLv = config.Level;
									}
								}

								firetime = 0;
								for (var k = 0; k < config.Num; k++)
								{
									if (k == 0)
									{
										firetime = 0;
									}
									// Delays are cycled by k modulo their count, plus the random
									// offset for that unit when LoadLevel produced one.
									var delayTime = config.Delay.Length == 0 ? 0 : FixHelper.MicroSec(config.Delay[k % config.Delay.Length]);
									if (randomTime != null)
									{
										delayTime += (randomTime.ContainsKey(config)
											&& randomTime[config].Count > k ? randomTime[config][k] : 0);
									}

									// The first half of a group spawns 100 apart and the rest 800
									// apart; with Num=4 firetime runs 100, 200, 1000, 1800 before
									// the wave start and delay are added.
									firetime += (k + 1) * 1.0f / config.Num <= 0.5f ? 100 : 800;
									var info = new BattleLoadInfo()
									{
										Wave = i,
										DetailIndex = j,
										Index = k,
										Time = totalTime + firetime + delayTime,
									};
									loadList.Add(info);
									if (maxTime < info.Time)
									{
										maxTime = info.Time;
									}
								}
							}
						}
						// Wave length is its latest spawn minus its start, and the next wave
						// starts there; entries ending at 1800 after a start of 0 give length 1800
						// and next start 1800.
						waveTimeDict[i] = maxTime - totalTime;
						totalTime = maxTime;
					}
				}

				loadList.SortQ(HomeBattleLoadSort);
				// Seeded with the level id, so row choices repeat for the same level.
				var randomHelper = new RandomX(LevelConfig.Id);
				long passTime = 0;
				long wavePass = 0;
				CurWave = 1;
				for (var index = 0; index < loadList.Count;)
				{
					if (IsOver)
					{
						break;
					}
					var info = loadList[index];
					var config = LevelDict[info.Wave][info.DetailIndex];
					// Preloaded units are skipped without spending time, but the index still
					// advances.
					var isPre = IsPreLoadUnit(config.UnitID);
					if (!isPre)
					{
						var row = GetRow(randomHelper, info.Index, config);
						// Remaining wait is measured against passTime, so entries sorted to the
						// same time spawn in the same frame.
						var delayTime = info.Time - passTime;
						long delayPass = 0;
						while (delayTime > delayPass)
						{
							// A false result means the load token was cancelled, so the whole
							// spawner stops.
							if (!await FrameTimer.WaitAsync(0, LoadToken.Token))
							{
								return;
							}
							if (IsOver)
							{
								break;
							}

							// Each frame advances simulated time by this fixed step, clipped so
							// the total lands exactly on delayTime; passTime and wavePass count
							// frames, not wall-clock time.
							long tempPass = FixHelper.MicroSec(0.2f);
							if (delayPass + tempPass > delayTime)
							{
								tempPass = delayTime - delayPass;
							}
							delayPass += tempPass;
							passTime += tempPass;
							wavePass += tempPass;
							if (waveTimeDict[CurWave] > 0)
							{
								// Progress is the previous waves' share plus this wave's fraction
								// split over Wave-1 waves; with 3 waves, half of wave 1 gives 0 +
								// 0.5/2 = 0.25, capped at 1.
								Progress = preProgress + wavePass * 1f / waveTimeDict[CurWave] / System.Math.Max(1, LevelConfig.Wave - 1);
								if (Progress > 1)
								{
									Progress = 1;
								}
							}
						}
						
						
						// Endless mode ignores each config's level and uses EnemyLevel; both add
						// ExtMonsterLv.
						var level = IsEndless ? EnemyLevel + ExtMonsterLv : config.Level + ExtMonsterLv;
						if (CurWave != config.Wave)
						{
							// On a wave change Progress jumps to that wave's start share, e.g.
							// wave 2 of 3 gives 0.5, and wave time restarts.
							preProgress = (config.Wave - 1) * Fix64.one / (LevelConfig.Wave - 1);
							Progress = Fix64.Min(1, preProgress);
							wavePass = 0;
						}
						CurWave = config.Wave;
						var tempData = BattleUnit.CreateEnemyUnitData(config.UnitID, level);
						if (tempData != null)
						{
							// Type-based HP and attack come first, defence and resistance are
							// zeroed, then the config's own values and a fixed speed are applied
							// on top.
							tempData.SetSpecialValue(GetEnemyBattleData(tempData.RefData.MonsterType, tempData.Level));
							tempData.BattleData.SetSpecialAttr("Def", 0);
							tempData.BattleData.SetSpecialAttr("Res", 0);
							tempData.SetSpecialValue(config.Other, true);
							tempData.BattleData.SetSpecialAttr("Speed", 0.75f);
							var unit = BattleUnit.LoadEnemy(row, tempData);
							// Every spawned enemy reports its monster type to the reinforcement
							// score when it dies.
							unit.OnDying += ()=>
							{
								UpdateScore(unit.UnitData.RefData.MonsterType);
							};
							if (unit.IsBoss)
							{
								Boss = unit;
							}

							MsgManager.Publish("MonsterAppear", config.UnitID, level);
						}
						
						
					}

					index++;
				}
				CurWave++;
				// Loop battle kinds wait loopTime after the last spawn before the load state is
				// refreshed.
				if (IsLoopType(BattleKind) && loopTime > 0)
				{
					var isNext = await FrameTimer.WaitAsync(loopTime, LoadToken.Token);
					if (!isNext)
					{
						return;
					}
				}

				Dispose();
				
				RefreshLoadState();
			}
			catch (Exception e)
			{
				Log.Error(e);
			}
			
		}
		
		/// <summary>
		/// 关卡加载排序规则
		/// </summary>
		/// <param name="info"></param>
		/// <returns></returns>
		protected ulong HomeBattleLoadSort(BattleLoadInfo info)
		{
			// Packs one ulong key with Wave in bits 51–61, Time in 20–51, DetailIndex in 10–20 and
			// Index in 0–10, so wave outweighs time, which outweighs the two indexes.
			ulong value = 0;

			SortHelper.SetSortValueBits(ref value, 0, 10, info.Index, true);
			SortHelper.SetSortValueBits(ref value, 10, 20, info.DetailIndex, true);
			SortHelper.SetSortValueBits(ref value, 20, 51, info.Time, true);
			SortHelper.SetSortValueBits(ref value, 51, 61, info.Wave, true);
			return value;
		}
		
		/// <summary>
		/// 魔物属性
		/// </summary>
		/// <param name="level"></param>
		/// <returns></returns>
		private DData GetEnemyBattleData(MonsterType type, int level)
		{
			// HP is StartHp + UpHp × level, e.g. 100 + 10 × 3 = 130; the same attack value goes to
			// both Atn and Int, and an unknown type returns empty data.
			var data = new DData();
			var config = HomeGuardEnemyAttrConfigCategory.Instance.GetConfig((int) type);
			if (config != null)
			{
				Fix64 hp = config.StartHp;
				hp +=  config.UpHp * level;
				data.Set("Hp", hp);
				int atk = config.StartAtk;
				atk += config.UpAtk * level;
				data.Set("Atn", atk);
				data.Set("Int", atk);
			}

			return data;
		}

		private Dictionary<long, int> m_UnitLevel = new Dictionary<long, int>();
		
		/// <summary>
		/// 升级单位
		/// </summary>
		/// <param name="iid"></param>
		/// <returns></returns>
		public bool UpdateUnitLevel(long iid)
		{
			// Only tracked heroes below MaxUnitLevel can level up. The bonus config is looked up
			// by the current level before the increment, and the level still rises even if that
			// config or the sub-unit is missing.
			if (m_UnitLevel.ContainsKey(iid))
			{
				int level = m_UnitLevel[iid];
				if (level + 1 <= MaxUnitLevel)
				{
					var subUnit = PlayerTeam.GetSubUnit(iid);
					var levelConfig = HomeGuardHeroLevelConfigCategory.Instance.Get(level);
					if (levelConfig != null && subUnit != null)
					{
						subUnit.UnitData.Groups.Refresh(AttrType.AtkBuffUnit, group =>
						{
							group.AddAttr("NormalDamage", levelConfig.NormalDamage / 100);
							group.AddAttr("AtkCount", levelConfig.AtkCount);
							group.AddAttr("MainSkillEffAttr", levelConfig.MainSkillEff / 100);
						});
						
						//伙伴加成
						long parentKey = AttrType.BuildKey(AttrType.AtkBuffUnit, (int)subUnit.UnitData.UnitJob);
						Fix64 partner = 0;
						switch (subUnit.UnitData.UnitJob)
						{
							case UnitJob.Mage:
								partner = PlayerTeam.Castle.BattleData.QueryFix64("HomeGuardMageAtkUp");
								break;
							case UnitJob.Archer:
								partner = PlayerTeam.Castle.BattleData.QueryFix64("HomeGuardArcherAtkUp");
								break;
							case UnitJob.Summoner:
								partner = PlayerTeam.Castle.BattleData.QueryFix64("HomeGuardSummonerAtkUp");
								break;
							case UnitJob.Vanguard:
								partner = PlayerTeam.Castle.BattleData.QueryFix64("HomeGuardVanguardAtkUp");
								break;
							case UnitJob.Guardian:
								partner = PlayerTeam.Castle.BattleData.QueryFix64("HomeGuardGuardianAtkUp");
								break;
							default:
								break;
						}
						if (partner > 0)
						{
							PlayerTeam.BattleData.Groups.Refresh(parentKey, $"{subUnit.UnitData.UnitJob}AtkPercent", partner);
						}
						
						
						// Reaching level 5 from 4 adds the castle's max-level attack percentage to
						// this hero.
						if (level + 1 == MaxUnitLevel)
						{
							//满级专属攻击加成
							Fix64 maxUp = PlayerTeam.Castle.BattleData.QueryFix64("HomeGuardMaxAtkUp");
							if (maxUp > 0)
							{
								subUnit.BattleData.Groups.Refresh(203L, "AtkPercent", maxUp);
							}
						}
						
						// The holy skill is set up by UpdateEquip. At each listed upgrade level
						// the old skill is swapped: the first swap turns key 1001 into 10012, and
						// later swaps just increment it, e.g. 10012 to 10013.
						var holyKey = subUnit.BattleData.QueryInt("HomeGuardHoly");
						var holyLevel = subUnit.BattleData.QueryInt("HomeGuardHolyLevel");
						if (holyKey > 0)
						{
							for (int i = 0; i < CommonConfig.HomeGuardHolyUpLevle.Length; i++)
							{
								var upLevel = CommonConfig.HomeGuardHolyUpLevle[i];
								if (level + 1 == upLevel)
								{
									subUnit.SkillComponent.RemoveSkill(holyKey);
									if (holyLevel == 1)
									{
										holyKey = holyKey * 10 + 2;
									}
									else
									{
										holyKey++;
									}

									subUnit.SkillComponent.AddBehave(holyKey.ToString());
									subUnit.BattleData.SetOther("HomeGuardHolyLevel", holyLevel+1);
									subUnit.BattleData.SetOther("HomeGuardHoly", holyKey);
								}
							}
						}
					}
					m_UnitLevel[iid] = level + 1;
					return true;
				}
				
			}

			return false;
		}
		
		/// <summary>
		/// 获取单位等级
		/// </summary>
		/// <param name="iid"></param>
		/// <returns></returns>
		public int GetUnitLevel(long iid)
		{
			if (m_UnitLevel.ContainsKey(iid))
			{
				return m_UnitLevel[iid];
			}

			return 0;
		}

		private Dictionary<int, int> m_Equip = new Dictionary<int, int>();

		/// <summary>
		/// 升级装备
		/// </summary>
		/// <param name="config"></param>
		/// <returns></returns>
		public bool UpdateEquip(HomeGuardEquipConfig config)
		{
			// A base equip takes the next slot number, Count+1, and writes its attribute to that
			// slot's group.
			if (config.IsBaseEquip)
			{
				//基础装备等级
				int index = m_Equip.Count + 1;
				m_Equip.Add(index, config.Id);
				PlayerTeam.BattleData.Groups.Refresh(AttrType.BuildKey(AttrType.HomeGuardEquip, index), group =>
				{
					group.SetAttr(config.Attr, config.AttrValue);
				});
				return true;
			}

			// An upgrade replaces the slot whose current id is config.Parent, clearing that slot's
			// group before writing the new attribute; with no matching slot it returns false.
			foreach (var kv in m_Equip)
			{
				if (kv.Value == config.Parent)
				{
					m_Equip[kv.Key] = config.Id;
					var key = AttrType.BuildKey(AttrType.HomeGuardEquip, kv.Key);
					PlayerTeam.BattleData.Groups.Clear(key);
					PlayerTeam.BattleData.Groups.Refresh(key, group =>
					{
						group.SetAttr(config.Attr, config.AttrValue);
					});
					if (!string.IsNullOrEmpty(config.UpAttr))
					{
						PlayerTeam.Castle.BattleData.SetOther(config.UpAttr, config.UpAttrValue);
					}
					
					if (!string.IsNullOrEmpty(config.Behave))
					{
						// IsAll gives the behaviour only to the castle; otherwise it goes to every
						// unit whose job matches, where Job 0 matches all.
						if (config.IsAll)
						{
							PlayerTeam.Castle.SubUnit.SkillComponent.AddBehave(config.Behave);
						}
						else
						{
							var units = PlayerTeam.GetUnitDatas();
							for (var i = 0; i < units.Count; i++)
							{
								if ((int)units[i].UnitJob == config.Job || config.Job == 0)
								{
									var subUnit = PlayerTeam.GetSubUnit(units[i].UnitIID);
									subUnit?.SkillComponent.AddBehave(config.Behave);
									// IconType 2 marks a holy skill at level 1, keyed by Behave
									// parsed as a number (0 if it is not one), which
									// UpdateUnitLevel later upgrades.
									if (config.IconType == 2)
									{
										subUnit?.BattleData.SetOther("HomeGuardHolyLevel", 1);
										int.TryParse(config.Behave, out var holyKey);
										subUnit?.BattleData.SetOther("HomeGuardHoly", holyKey);
									}
								}
							}
						}
						
					}

					return true;
				}
			}

			return false;
		}
		
		/// <summary>
		/// 更新援军分数
		/// </summary>
		/// <param name="type"></param>
		private void UpdateScore(MonsterType type)
		{
			// Uses the threshold for the next level; with no such config the top level is reached
			// and kills score nothing. A normal monster adds 1, an elite 2, and a boss sets the
			// score to the threshold, so it always levels up. At most one level is gained per
			// kill, and the score is cumulative across levels.
			var config = HomeGuardScoreConfigCategory.Instance.Get(m_AssistLevel + 1);
			if (config != null)
			{
				switch (type)
				{
					case MonsterType.Orchin: m_AssistScore++; break;
					case MonsterType.Elite: m_AssistScore += 2; break;
					case MonsterType.Boss: m_AssistScore = config.Score; break;
				}
				if (m_AssistScore >= config.Score)
				{
					m_AssistLevel++;
				}
			}
		}
		
		/// <summary>
		/// 获取援军级别
		/// </summary>
		/// <returns></returns>
		public bool CheckAssistLevel(int value)
		{
			// True only on an exact level match.
			return value == m_AssistLevel;
		}

		public int GetAssistLevel()
		{
			return m_AssistLevel;
		}
		
		public float GetAssistProgress()
		{
			// Progress is measured between the previous and next thresholds; with thresholds 10
			// and 25 and score 16 it is (16-10)/(25-10) = 0.4, and 1 once no next level exists.
			var nextConfig = HomeGuardScoreConfigCategory.Instance.Get(m_AssistLevel + 1);
			if (nextConfig == null)
			{
				return 1.0f;
			}
			var config = HomeGuardScoreConfigCategory.Instance.Get(m_AssistLevel);
			int lastScore = config?.Score ?? 0;
			return (m_AssistScore - lastScore) * 1.0f / (nextConfig.Score - lastScore);
		}
	}
}
