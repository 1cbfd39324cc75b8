/*
 * Builds lookup indexes over the unit configuration entries and answers queries from them. During
 * OnInitialized, a single pass over the loaded entries skips disabled units and files each
 * remaining id into lists keyed by monster type, site, job, race, quality and unit type, plus
 * nested type/race/quality maps. EndInit then publishes the category through the static Instance.
 * Many getters hand back the stored lists themselves, so changing a returned list changes the
 * index. The Check, exclude and ExQuality queries instead build new lists and drop units that
 * IsUnitDisable or GetRobotDisable reject at call time.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[Config]
	public class UnitConfigCategory : ACategory<UnitConfig>
	{
		public const int GenerateGuardCount = 40;
		public const int GenerateLeaderCount = 10;
		public const int GenerateUnitId = 17034;	//机器人配置的unitId大于该值，20000多为机器人自带敌人
		public int MaxHeroCount { get; private set; }
		
		/// <summary>
		/// Maps a monster, wall or totem id to its PowerSort value, read by GetMonsterSort, which
		/// gives 0 for ids not stored here.
		/// </summary>
		private Dictionary<int, int> m_MonsertPowers;
		/// <summary>
		/// Non-boss, non-summon monsters grouped by their positive UnitSite, read by
		/// GetMonsters(int).
		/// </summary>
		private Dictionary<int, List<int>> m_Monsters;
		private Dictionary<MonsterType, List<int>> m_SortMonsters;
		/// <summary>
		/// Filled only through a ContainsKey check, so a later unit sharing the same model never
		/// replaces the stored key.
		/// </summary>
		private Dictionary<string, int> m_Model2UnitIds; //最先配置出来的unitId
		private List<int> m_CloseBoss;
		private List<int> m_FarBoss;
		private List<int> m_Heroes;
		/// <summary>
		/// One-based position of each enabled unit in the iteration order of dict; ids that are
		/// disabled or absent have no entry.
		/// </summary>
		private Dictionary<int, int> m_UnitIndexs;
		private Dictionary<UnitJob, List<int>> m_Jobs;
		private Dictionary<int, List<int>> m_Races;
		/// <summary>
		/// Only non-summon heroes are added to these lists, although an empty list can exist for
		/// any quality seen in the race-below-50 pass.
		/// </summary>
		private Dictionary<Quality, List<int>> m_Qualities;
		private Dictionary<UnitType, List<int>> m_SortIds;	//会排除隐藏数据
		private Dictionary<UnitJob, Dictionary<Quality, List<int>>> m_Job2Ids;
		private Dictionary<UnitRace, Dictionary<Quality, List<int>>> m_Race2Ids;
		/// <summary>
		/// Holds only Guard, Charger, Army, Turret, Armor and Amplifier, plus a Part entry that
		/// repeats every Turret and Armor id.
		/// </summary>
		private Dictionary<UnitType, Dictionary<Quality, List<int>>> m_Type2QualityIds;
		/// <summary>
		/// Same six types as m_Type2QualityIds but with no Part entry, so a Part query by race
		/// finds nothing.
		/// </summary>
		private Dictionary<UnitType, Dictionary<UnitRace, Dictionary<Quality, List<int>>>> m_Type2Race2QualityIds;

		/// <summary>
		/// Assigned in EndInit, so it stays null until that call has run.
		/// </summary>
		public static UnitConfigCategory Instance;

		protected override void OnInitialized()
		{
			base.OnInitialized();

			m_CloseBoss = new List<int>();
			m_FarBoss = new List<int>();
			m_Heroes = new List<int>();
			m_UnitIndexs = new Dictionary<int, int>();
			m_MonsertPowers = new Dictionary<int, int>();
			m_SortMonsters = new Dictionary<MonsterType, List<int>>();
			m_Model2UnitIds = new Dictionary<string, int>();
			m_Jobs = new Dictionary<UnitJob, List<int>>();
			m_Races = new Dictionary<int, List<int>>();
			m_Monsters = new Dictionary<int, List<int>>();
			m_SortIds = new Dictionary<UnitType, List<int>>();
			m_Qualities = new Dictionary<Quality, List<int>>();
			m_Job2Ids = new Dictionary<UnitJob, Dictionary<Quality, List<int>>>();
			m_Race2Ids = new Dictionary<UnitRace, Dictionary<Quality, List<int>>>();
			m_Type2QualityIds = new Dictionary<UnitType, Dictionary<Quality, List<int>>>();
			m_Type2Race2QualityIds = new Dictionary<UnitType, Dictionary<UnitRace, Dictionary<Quality, List<int>>>>();

			// Counter starts at 1 so that GetUnitIndex can use 0 to mean "no index"; for example,
			// if the first two enabled entries are 1001 and 1003, they get 1 and 2.
			int index = 1;
			dict.Foreach((key, value) =>
			{
				// Disabled entries get no index and appear in none of the lookups; time-based
				// disabling is not applied here and is checked later through IsUnitDisable.
				if (value.Disable)
					return;
				m_UnitIndexs[value.Id] = index++;

				// Only ids below 90001 enter the monster, boss and power indexes; higher ids can
				// still enter the race-based indexes below.
				if (value.Id < 90001)
				{
					if (value.UnitType == UnitType.Monster || value.UnitRace == UnitRace.Wall || value.UnitRace == UnitRace.AbyssTotems)
					{
						// Only units flagged Atlas are listed by monster type, which is what
						// GetMonsters(MonsterType) returns.
						if (value.Atlas)
						{
							if (!m_SortMonsters.ContainsKey(value.MonsterType))
								m_SortMonsters.Add(value.MonsterType, new List<int>());
							m_SortMonsters[value.MonsterType].Add(value.Id);
						}
						// Walls and abyss totems are treated like bosses here and split into close
						// and far lists by IsClose, whatever their MonsterType.
						if (value.MonsterType == MonsterType.Boss || value.UnitRace == UnitRace.Wall || value.UnitRace == UnitRace.AbyssTotems)
						{
							if (value.IsClose)
								m_CloseBoss.Add(value.Id);
							else
								m_FarBoss.Add(value.Id);
						}
						else if (!value.IsSummon && value.UnitSite > 0)
						{
							if (!m_Monsters.ContainsKey(value.UnitSite))
								m_Monsters[value.UnitSite] = new List<int>();
							m_Monsters[value.UnitSite].Add(value.Id);
						}

						// If the same id is seen twice, the first PowerSort value is kept.
						if (!m_MonsertPowers.ContainsKey(value.Id))
							m_MonsertPowers.Add(value.Id, value.PowerSort);
					}
				}

				// Units whose race has a numeric value of 50 or more go into none of the job,
				// race, quality or type indexes, only the model map below.
				if ((int)value.UnitRace < 50)
				{
					// The same cast quality is used as the key in every nested map so that the
					// lookups by Quality match.
					var quality = (Quality)value.Quality;

					if (!m_SortIds.ContainsKey(value.UnitType))
						m_SortIds.Add(value.UnitType, new List<int>());
					if (!m_Race2Ids.ContainsKey(value.UnitRace))
						m_Race2Ids.Add(value.UnitRace, new Dictionary<Quality, List<int>>());
					if (!m_Race2Ids[value.UnitRace].ContainsKey(quality))
						m_Race2Ids[value.UnitRace].Add(quality, new List<int>());
					if (!m_Job2Ids.ContainsKey(value.UnitJob))
						m_Job2Ids.Add(value.UnitJob, new Dictionary<Quality, List<int>>());
					if (!m_Job2Ids[value.UnitJob].ContainsKey(quality))
						m_Job2Ids[value.UnitJob].Add(quality, new List<int>());
					if (!m_Jobs.ContainsKey(value.UnitJob))
						m_Jobs.Add(value.UnitJob, new List<int>());
					if (!m_Races.ContainsKey((int)value.UnitRace))
						m_Races.Add((int)value.UnitRace, new List<int>());
					if (!m_Qualities.ContainsKey((Quality)value.Quality))
						m_Qualities.Add((Quality)value.Quality, new List<int>());

					m_Jobs[value.UnitJob].Add(value.Id);
					m_Races[(int)value.UnitRace].Add(value.Id);
					m_SortIds[value.UnitType].Add(value.Id);
					m_Job2Ids[value.UnitJob][quality].Add(value.Id);
					m_Race2Ids[value.UnitRace][quality].Add(value.Id);
					// MaxHeroCount and m_Heroes grow together, so MaxHeroCount always equals the
					// length of GetAllHero().
					if (value.IsHero && !value.IsSummon)
					{
						MaxHeroCount++;
						m_Heroes.Add(value.Id);
						m_Qualities[(Quality)value.Quality].Add(value.Id);
					}

					if (value.UnitType == UnitType.Guard || value.UnitType == UnitType.Charger ||
						value.UnitType == UnitType.Army || value.UnitType == UnitType.Turret || value.UnitType == UnitType.Armor || value.UnitType == UnitType.Amplifier)	//只有英雄才需要存分类
					{
						if (!m_Type2QualityIds.ContainsKey(value.UnitType))
							m_Type2QualityIds.Add(value.UnitType, new Dictionary<Quality, List<int>>());
						if (!m_Type2QualityIds[value.UnitType].ContainsKey(quality))
							m_Type2QualityIds[value.UnitType].Add(quality, new List<int>());
						m_Type2QualityIds[value.UnitType][quality].Add(value.Id);

						if(value.UnitType == UnitType.Turret || value.UnitType == UnitType.Armor)	//龙装还有另一个查询类型接口
						{
							if (!m_Type2QualityIds.ContainsKey(UnitType.Part))
								m_Type2QualityIds.Add(UnitType.Part, new Dictionary<Quality, List<int>>());
							if (!m_Type2QualityIds[UnitType.Part].ContainsKey(quality))
								m_Type2QualityIds[UnitType.Part].Add(quality, new List<int>());
							m_Type2QualityIds[UnitType.Part][quality].Add(value.Id);
						}

						if (!m_Type2Race2QualityIds.ContainsKey(value.UnitType))
							m_Type2Race2QualityIds.Add(value.UnitType, new Dictionary<UnitRace, Dictionary<Quality, List<int>>>());
						if (!m_Type2Race2QualityIds[value.UnitType].ContainsKey(value.UnitRace))
							m_Type2Race2QualityIds[value.UnitType].Add(value.UnitRace, new Dictionary<Quality, List<int>>());
						if (!m_Type2Race2QualityIds[value.UnitType][value.UnitRace].ContainsKey(quality))
							m_Type2Race2QualityIds[value.UnitType][value.UnitRace].Add(quality, new List<int>());
						m_Type2Race2QualityIds[value.UnitType][value.UnitRace][quality].Add(value.Id);
					}
				}

				if(!m_Model2UnitIds.ContainsKey(value.Model))
				{
					m_Model2UnitIds[value.Model] = key;
				}
			});
		}

		/// <summary>
		/// Returns 0 for a disabled or unknown id, since those never receive an index.
		/// </summary>
		public int GetUnitIndex(int unitId)
		{
			if (m_UnitIndexs.TryGetValue(unitId, out var index))
				return index;
			return 0;
		}

		public UnitConfig GetByModel(string model)
		{
			if(m_Model2UnitIds != null)
			{
				if(m_Model2UnitIds.TryGetValue(model, out var unitId))
				{
					return Get(unitId);
				}
			}

			// default for a reference type is null, which is returned when no unit uses the model.
			return default;
		}

		public int GetUnitQuality(int key)
		{
			var config = Get(key);
			return config != null ? config.Quality : 0;
		}

		public List<int> GetAllHero()
		{
			return m_Heroes;
		}

		/// <summary>
		/// With isNew true, returns a new list of the enabled ids in reverse order, or null when
		/// none pass. With isNew false, it removes the disabled ids from the caller's list in place
		/// and returns that same list.
		/// </summary>
		public List<int> FilterUnits(List<int> list, bool isNew, Player player)
		{
			if (list == null)
				return null;
			var result = isNew ? null : list;
			for (int i = list.Count -1 ; i >= 0; i--)
			{
				var unitId = list[i];
				var disable = IsUnitDisable(unitId, player);
				if (isNew)
				{
					if (!disable)
					{
						if (result == null)
							result = new List<int>();
						result.Add(unitId);
					}
				}
				else
				{
					if (disable)
						result.Remove(unitId);
				}
			}

			return result;
		}

		/// <summary>
		/// A unit counts as disabled if its config is missing, flagged Disable, or disabled by
		/// time; only otherwise is the player-specific review check consulted.
		/// </summary>
		public bool IsUnitDisable(int unitId, Player player = null)
		{
			var config = Get(unitId);
			var result = config == null || config.Disable || config.IsTimeDisable();
			if(!result)
			{
				result = HideInReview(unitId, player);
			}

			return result;
		}

		private bool HideInReview(int unitId, Player player)
		{
			// The review hiding applies only when a player is given and that player has
			// IsInReviewHide set; a null player never hides anything.
			if(player != null && player.IsInReviewHide)
			{
				var config = Get(unitId);
				if(config == null || !ItemOpenConfigCategory.Instance.IsEnable(unitId))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Indexes the dictionary directly, so the type must have at least one Atlas monster stored
		/// in m_SortMonsters.
		/// </summary>
		public List<int> GetMonsters(MonsterType monsterType)
		{
			return m_SortMonsters[monsterType];
		}

		public UnitRace GetUnitRace(int key)
		{
			var config = Get(key);
			return config != null ? config.UnitRace : UnitRace.None;
		}

		public UnitType GetUnitType(int key)
		{
			var config = Get(key);
			// A missing config reports UnitType.Flag, in the same way that missing race and
			// quality report None and 0.
			return config != null ? config.UnitType : UnitType.Flag;
		}

		public List<int> GetCheckUnitIdList(UnitType unitType, Quality quality, UnitCheckType checkType = UnitCheckType.Disable)
		{
			// Passing true asks for a copy, so the pruning below cannot shrink the stored index.
			var list = GetUnitIdList(unitType, quality, true);
			CheckUnitList(list, checkType);

			return list;
		}

		public List<int> GetCheckUnitIdList(UnitType unitType, UnitCheckType checkType = UnitCheckType.Disable)
		{
			// The copy keeps CheckUnitList from pruning the shared m_SortIds list. If the type has
			// no entry, GetUnitIdList returns an empty list.
			var retList = new List<int>(GetUnitIdList(unitType));
			CheckUnitList(retList, checkType);

			return retList;
		}

		/// <summary>
		/// Walks backwards so that RemoveAt does not shift entries that are still to be checked;
		/// any checkType other than Disable or Robot removes nothing.
		/// </summary>
		public List<int> CheckUnitList(List<int> list, UnitCheckType checkType)
		{
			if (list == null)
				return null;

			for (int i = list.Count - 1; i >= 0; i--)
			{
				var unitId = list[i];
				var isDisable = false;
				switch(checkType)
				{
					case UnitCheckType.Disable:
						isDisable = IsUnitDisable(unitId);
						break;
					case UnitCheckType.Robot:
						isDisable = GetRobotDisable(unitId);
						break;
				}

				if (isDisable)
					list.RemoveAt(i);
			}

			return list;
		}

		public List<int> GetUnitIdList(UnitType unitType)
		{
			if(!m_SortIds.ContainsKey(unitType))
			{
				// An unknown type gets a new empty list, and nothing is stored for it.
				return new List<int>();
			}
			return m_SortIds[unitType];
		}

		/// <summary>
		/// Returns the stored list itself unless isNewList is true; callers that intend to modify
		/// the result should request a copy.
		/// </summary>
		public List<int> GetUnitIdList(UnitType unitType, Quality quality, bool isNewList = false)
		{
			// The Hero branch always builds a new list from the Guard and Charger lists, since
			// AddRange copies the ids.
			if(unitType == UnitType.Hero)
			{
				var retList = new List<int>();
				//重生数据直接不要，统一用Guard或者Charger
				retList.AddRange(GetUnitIdList(UnitType.Guard, quality, false));
				retList.AddRange(GetUnitIdList(UnitType.Charger, quality, false));
				return retList;
			}

			if(m_Type2QualityIds.ContainsKey(unitType) && m_Type2QualityIds[unitType].ContainsKey(quality))
			{
				if (isNewList)
					return new List<int>(m_Type2QualityIds[unitType][quality]);
				return m_Type2QualityIds[unitType][quality];
			}

			return new List<int>();
		}

		/// <summary>
		/// Gathers every quality bucket of the type except the one given; for example, a type with
		/// qualities 1, 2 and 3 asked to exclude 2 yields the ids of 1 followed by 3.
		/// </summary>
		public List<int> GetExcludeQualityUnitIdList(UnitType unitType, Quality quality)
		{
			var units = new List<int>();
			if (m_Type2QualityIds.ContainsKey(unitType))
			{
				m_Type2QualityIds[unitType].Foreach((key, value) => 
				{
					if (key == quality)
						return;
					units.AddRange(value);
					return;
				});
			}

			return units;
		}

		/// <summary>
		/// A race of None falls back to the type and quality lookup and always returns a copy in
		/// that case.
		/// </summary>
		public List<int> GetUnitIdList(UnitType unitType, UnitRace unitRace, Quality quality, bool isNewList = false)
		{
			if (unitRace == UnitRace.None)
				return GetUnitIdList(unitType, quality, true);

			if (unitType == UnitType.Hero)
			{
				var retList = new List<int>();
				retList.AddRange(GetUnitIdList(UnitType.Guard, unitRace, quality, false));
				retList.AddRange(GetUnitIdList(UnitType.Charger, unitRace, quality, false));
				return retList;
			}

			if (m_Type2Race2QualityIds.ContainsKey(unitType) &&
				m_Type2Race2QualityIds[unitType].ContainsKey(unitRace) &&
				m_Type2Race2QualityIds[unitType][unitRace].ContainsKey(quality))
			{
				if (isNewList)
					return new List<int>(m_Type2Race2QualityIds[unitType][unitRace][quality]);

				return m_Type2Race2QualityIds[unitType][unitRace][quality];
			}

			return new List<int>();
		}

		/// <summary>
		/// Keeps units whose ExQuality differs from exQuality. When exclude is true, disabled units
		/// are also dropped; when it is false, they are kept.
		/// </summary>
		public List<int> GetUnitIdList(Player player, UnitType unitType, Quality quality, ExQuality exQuality, bool exclude = true)
		{
			var list = GetUnitIdList(unitType, quality, true);
			var units = new List<int>();
			for (int i = 0; i < list.Count; i++)
			{
				var subId = list[i];
				var config = Get(subId);
				if (config.ExQuality != exQuality)
				{
					if (!exclude)
						units.Add(subId);
					else if (!IsUnitDisable(subId, player))
						units.Add(subId);
				}
			}

			return units;
		}

		/// <summary>
		/// The opposite filter to the method above: it keeps only units whose ExQuality matches
		/// exQuality, and applies the same exclude rule.
		/// </summary>
		public List<int> GetUnitIdListByExQuality(Player player, UnitType unitType, UnitRace race, Quality quality, ExQuality exQuality, bool exclude = true)
		{
			var list = GetUnitIdList(unitType, race, quality, true);
			var units = new List<int>();
			for (int i = 0; i < list.Count; i++)
			{
				var subId = list[i];
				var config = Get(subId);
				if (config.ExQuality == exQuality)
				{
					if (!exclude)
						units.Add(subId);
					else if (!IsUnitDisable(subId, player))
						units.Add(subId);
				}
			}

			return units;
		}

		public List<int> GetUnitList(UnitRace race, Quality quality)
		{
			var retList = new List<int>();
			if (m_Race2Ids.ContainsKey(race) && m_Race2Ids[race].ContainsKey(quality))
				retList = m_Race2Ids[race][quality];
			return retList;
		}

		public List<int> GetUnitList(UnitJob job, Quality quality)
		{
			var retList = new List<int>();
			if (m_Job2Ids.ContainsKey(job) && m_Job2Ids[job].ContainsKey(quality))
				retList = m_Job2Ids[job][quality];
			return retList;
		}

		/// <summary>
		/// Collects the ids of the given quality from every job except the given one and
		/// UnitJob.None.
		/// </summary>
		public List<int> GetExcludeJobUnitList(Quality quality, UnitJob job)
		{
			var units = new List<int>();
			m_Job2Ids.Foreach((key, value) =>
			{
				if (key == job || key == UnitJob.None)
					return;
				if (value.ContainsKey(quality))
					units.AddRange(value[quality]);
				return;
			});

			return units;
		}

		public List<int> GetUnitList(Quality quality)
		{
			if(m_Qualities.ContainsKey(quality))
			{
				return m_Qualities[quality];
			}
			return new List<int>();
		}

		public List<int> GetUnitList(UnitJob job)
		{
			if (m_Jobs.ContainsKey(job))
			{
				return m_Jobs[job];
			}
			return new List<int>();
		}

		public List<int> GetUnitListByRace(int race)
		{
			if (m_Races.ContainsKey(race))
			{
				return m_Races[race];
			}
			return new List<int>();
		}

		/// <summary>
		/// Exposes the live nested map, so changes made through it alter later lookups.
		/// </summary>
		public Dictionary<UnitType, Dictionary<Quality, List<int>>> GetUnitIdQualityLists()
		{
			return m_Type2QualityIds;
		}

		/// <summary>
		/// Unlike the other getters, this returns new lists for each type, so callers can edit them
		/// without touching m_SortIds.
		/// </summary>
		public Dictionary<UnitType, List<int>> GetAllSorIds()
		{
			var list = new Dictionary<UnitType, List<int>>();
			using (var iter = m_SortIds.GetEnumerator())
			{
				while(iter.MoveNext())
				{
					if(!list.ContainsKey(iter.Current.Key))
					{
						var value = new List<int>();
                        using (var iter2 = iter.Current.Value.GetEnumerator())
                        {
                            while(iter2.MoveNext())
							{
								value.Add(iter2.Current);
							}
                        }
						list.Add(iter.Current.Key, value);
					}
				}
			}

			return list;
		}

		public List<int> GetMonsters(int site)
		{
			if (m_Monsters.ContainsKey(site))
				return m_Monsters[site];

			return new List<int>();
		}

		public List<int> GetCloseBoss()
		{
			return m_CloseBoss;
		}

		public List<int> GetFarBoss()
		{
			return m_FarBoss;
		}

		public int GetMonsterSort(int unitId)
		{
			if (m_MonsertPowers.ContainsKey(unitId))
				return m_MonsertPowers[unitId];

			return 0;
		}

		/// <summary>
		/// Ids above GenerateUnitId are always rejected. Other ids fail if their config is missing,
		/// disabled, of the OtherWorld race, or disabled by time; review hiding is not checked
		/// here.
		/// </summary>
		public bool GetRobotDisable(int unitId)
		{
			if (unitId > GenerateUnitId)	//机器人配置的unitId大于该值，20000多为机器人自带敌人
				return true;

			var config = Get(unitId);
			if(config == null || config.Disable || config.UnitRace == UnitRace.OtherWorld || config.IsTimeDisable())
			{
				return true;
			}

			return false;
		}
		
		/// <summary>
		/// Only the Army, Armor, Turret and Single types use the model or an override as their
		/// icon; every other unit, and any id without a config, falls back to the id as text.
		/// </summary>
		public string GetIcon(int unitId, int quality = 0)
		{
			var config = Get(unitId);
			if(config == null)
			{
				return unitId.ToString();
			}
			//千重/副本装备
			if(config.UnitType == UnitType.Army || config.UnitType == UnitType.Armor || config.UnitType == UnitType.Turret 
				|| config.UnitType == UnitType.Single )
			{
				// At quality 41 or above, a positive PartNewIcon value from Other replaces the
				// model. For example, a value of 0 still yields the model, while 305 yields "305".
				if(quality >= 41)
				{
					var newIconId = config.Other.QueryInt("PartNewIcon");
					if(newIconId <= 0)            
					{
						return config.Model;
					}
					else
					{
						return newIconId.ToString();
					}
				}
				else
				{
					return config.Model;
				}
				
				
			}
			else           
			{
				return unitId.ToString();
			}           
		}

		public override Type ConfigType => typeof(UnitConfig);
		public override string ConfigFile => "Unit/UnitConfig";
        public override void EndInit()
		{
			base.EndInit();
			// Publishing here means Instance only becomes non-null once EndInit has run.
			Instance = this;
		}
	}
}
