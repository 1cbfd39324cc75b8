/*
 * Loads "Unit/UnitRaceBonusConfig" and splits its rows by Type into three tables keyed by the
 * count Need, keeping the largest Need of the first two. GetSuitableId takes a team's per-race
 * counts, caps them at those largest Needs, pools Demigod and Darkin into one count, and returns
 * the rows whose Need equals each capped count. GetConfigAddtiton caps a single count the same way
 * and sums the matching row's two values.
 */
using System;
using System.Collections.Generic;

namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class UnitRaceBonusConfigCategory : ETModel.ACategory<UnitRaceBonusConfig>
	{

		#region 分好类的字典

		Dictionary<int, UnitRaceBonusConfig> m_DicNormal;
		Dictionary<int, UnitRaceBonusConfig> m_DicDemigodDarkin;
		Dictionary<int, UnitRaceBonusConfig> m_DicFirst;

		#endregion

		public static UnitRaceBonusConfigCategory Instance;

		/// <summary>
		/// Starts at zero, so if there are no rows of that type, every capped count becomes 0.
		/// </summary>
		int m_NormalMaxNeed;

		int m_GodDarkinMaxNeed;

		List<UnitRace> m_Races;

		protected override void OnInitialized()
		{
			base.OnInitialized();

			//UnitRace类型的顺序很重要，会影响战斗中效果抽象池的顺序
			m_DicNormal = new Dictionary<int, UnitRaceBonusConfig>();
			m_DicDemigodDarkin = new Dictionary<int, UnitRaceBonusConfig>();
			m_DicFirst = new Dictionary<int, UnitRaceBonusConfig>();
			m_Races = new List<UnitRace>
			{
				UnitRace.Human,
				UnitRace.Machinery,
				UnitRace.Demon,
				UnitRace.Elf,
				UnitRace.Demigod,
				UnitRace.Darkin,
				UnitRace.OtherWorld
			};
			//初始化数据
			dict.Foreach((key, value) =>
			{
				// Types other than 1, 2 and 3 are ignored. Dictionary.Add throws on a repeated
				// Need within a type, so each type has at most one row per count.
				switch (value.Type)
				{
					case 1:
						m_DicNormal.Add(value.Need, value);
						if (m_NormalMaxNeed < value.Need)
						{
							m_NormalMaxNeed = value.Need;
						}
						break;
					case 2:
						m_DicDemigodDarkin.Add(value.Need, value);
						if (m_GodDarkinMaxNeed < value.Need)
						{
							m_GodDarkinMaxNeed = value.Need;
						}
						break;
					case 3:
						m_DicFirst.Add(value.Need, value);
						break;
					default:
						break;
				}
			});
		}

		public Dictionary<int, UnitRaceBonusConfig> GetConfigFormType(RaceBonusType type)
		{
			switch (type)
			{
				case RaceBonusType.Normal:
					return m_DicNormal;
				case RaceBonusType.DemigodDarkin:
					return m_DicDemigodDarkin;
				case RaceBonusType.First:
					return m_DicFirst;
				default:
					break;
			}
			return null;
		}

		public List<UnitRaceBonusConfig> GetSuitableId(TeamData teamData)
		{
			return GetSuitableId(teamData.RaceDict);
		}

		/// <summary>
		/// A null map returns an empty list. Races are looked up by their int value, and missing or
		/// non-positive counts are skipped. Only an exact Need match gives a bonus: with Needs 2
		/// and 4, a count of 3 adds nothing. With a largest Need of 4, a count of 6 is capped to 4
		/// and matches.
		/// </summary>
		public List<UnitRaceBonusConfig> GetSuitableId(Dictionary<int, int> races)
		{
			List<UnitRaceBonusConfig> listId = new List<UnitRaceBonusConfig>();
			if (races != null)
			{
				Dictionary<UnitRace, int> realNeedDict = new Dictionary<UnitRace, int>();
				foreach (var race in m_Races)
				{
					var raceNum = races.ContainsKey((int)race) ? races[(int)race] : 0;
					if (raceNum <= 0) //如果本队伍不存在这个种族不作处理
					{
						continue;
					}
					switch (race)
					{
						case UnitRace.Human:
						case UnitRace.Machinery:
						case UnitRace.Demon:
						case UnitRace.Elf:
							//获取普通种族最大需求
							if (raceNum > m_NormalMaxNeed)
							{
								raceNum = m_NormalMaxNeed;
							}
							realNeedDict.Add(race, raceNum);
							break;
						//统计半神类种族数量
						case UnitRace.Demigod:
						case UnitRace.Darkin:
							// Demigod and Darkin counts are pooled under the Dimming key, and the
							// sum is capped after each addition. Example: Demigod 2 and Darkin 3
							// with a largest Need of 4 sum to 5, which is capped to 4, so the two
							// races together yield one DemigodDarkin row.
							ETModel.CollectionHelper.AddValue(realNeedDict, UnitRace.Dimming, raceNum);
							if (realNeedDict[UnitRace.Dimming] > m_GodDarkinMaxNeed)
							{
								realNeedDict[UnitRace.Dimming] = m_GodDarkinMaxNeed;
							}
							break;
						// OtherWorld and any race not listed above reach this branch and never
						// receive a bonus.
						default:
							break;
					}
				}
				foreach (var need in realNeedDict)
				{
					if (need.Key == UnitRace.Dimming)
					{
						if (m_DicDemigodDarkin.ContainsKey(need.Value))
						{
							listId.Add(m_DicDemigodDarkin[need.Value]);
						}
					}
					else if (m_DicNormal.ContainsKey(need.Value) && need.Key != UnitRace.OtherWorld)
					{
						listId.Add(m_DicNormal[need.Value]);
					}
				}
			}
			return listId;
		}

		/// <summary>
		/// Caps heroNum like GetSuitableId for the Normal and DemigodDarkin groups, but not for
		/// First. Returns Value1 + Value2 of the exact match, or 0 when there is none.
		/// </summary>
		private int GetConfigAddtiton(RaceBonusType type, int heroNum)
		{
			switch (type)
			{
				case RaceBonusType.Normal:
					if (heroNum > m_NormalMaxNeed)
					{
						heroNum = m_NormalMaxNeed;
					}
					if (m_DicNormal.ContainsKey(heroNum))
					{
						return m_DicNormal[heroNum].Value1 + m_DicNormal[heroNum].Value2;
					}
					break;
				case RaceBonusType.DemigodDarkin:
					if (heroNum > m_GodDarkinMaxNeed)
					{
						heroNum = m_GodDarkinMaxNeed;
					}
					if (m_DicDemigodDarkin.ContainsKey(heroNum))
					{
						return m_DicDemigodDarkin[heroNum].Value1 + m_DicDemigodDarkin[heroNum].Value2;
					}
					break;
				case RaceBonusType.First:
					if (m_DicFirst.ContainsKey(heroNum))
					{
						return m_DicFirst[heroNum].Value1 + m_DicFirst[heroNum].Value2;
					}
					break;
				default:
					return 0;
			}
			return 0;
		}

		/// <summary>
		/// Builds a new map on every call from the team's per-race counts. The numeric codes passed
		/// to GetRaceNum are listed by hand for each race, and OtherWorld has no entry.
		/// </summary>
		public Dictionary<UnitRace, int> GetTeamAddtitonDic(TeamData teamData)
		{
			Dictionary<UnitRace, int> dic = new Dictionary<UnitRace, int>
			{
				{ UnitRace.Demigod, teamData.GetRaceNum(1, false) },
				{ UnitRace.Human, teamData.GetRaceNum(2, false) },
				{ UnitRace.Machinery, teamData.GetRaceNum(6, false) },
				{ UnitRace.Demon, teamData.GetRaceNum(3, false) },
				{ UnitRace.Elf, teamData.GetRaceNum(4, false) },
				{ UnitRace.Darkin, teamData.GetRaceNum(5, false) }
			};
			return dic;
		}

		public override Type ConfigType
		{
			get { return typeof(UnitRaceBonusConfig); }
		}

		public override string ConfigFile
		{
			get { return "Unit/UnitRaceBonusConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
