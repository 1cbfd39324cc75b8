/*
 * Indexes UnitAwakenHeroConfig rows per unit id and answers which awaken skills and buffs a unit
 * has unlocked. OnInitialized files each row under its unit, then sorts it by SkillType: 5 is the
 * main skill, 3 a child skill split by ChildSkillIndex 2 to 4, 4 the job skill, 6 the special buff
 * and 1 the cd buffs. Afterwards the per-unit lists are sorted by SubId. Queries compare a row's
 * SubId with the unit's awaken level, and some also compare its LevelLimit with the unit's level.
 * Instance is set at EndInit.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class UnitAwakenHeroConfigCategory : ACategory<UnitAwakenHeroConfig>
	{
		/// <summary>
		/// All rows of a unit, sorted by SubId after loading.
		/// </summary>
		private Dictionary<int, List<UnitAwakenHeroConfig>> m_Dictionary;

		private Dictionary<int, UnitAwakenHeroConfig> m_MainSkill;

		private Dictionary<int, UnitAwakenHeroConfig> m_ChildSkill2;

		private Dictionary<int, UnitAwakenHeroConfig> m_ChildSkill3;

		private Dictionary<int, UnitAwakenHeroConfig> m_ChildSkill4;

		private Dictionary<int, UnitAwakenHeroConfig> m_JobSkill;

		/// <summary>
		/// Cd-buff rows per unit; an entry exists for every unit that has any row, even if it stays
		/// empty.
		/// </summary>
		private Dictionary<int, List<UnitAwakenHeroConfig>> m_CdBuffs;

		private Dictionary<int, UnitAwakenHeroConfig> m_SpecialBuff;

		public static UnitAwakenHeroConfigCategory Instance;
		
		protected override void OnInitialized()
		{
			base.OnInitialized();
			m_Dictionary = new Dictionary<int, List<UnitAwakenHeroConfig>>();
			m_MainSkill = new Dictionary<int, UnitAwakenHeroConfig>();
			m_ChildSkill2 = new Dictionary<int, UnitAwakenHeroConfig>();
			m_ChildSkill3 = new Dictionary<int, UnitAwakenHeroConfig>();
			m_ChildSkill4 = new Dictionary<int, UnitAwakenHeroConfig>();
			m_JobSkill = new Dictionary<int, UnitAwakenHeroConfig>();
			m_CdBuffs = new Dictionary<int, List<UnitAwakenHeroConfig>>();
			m_SpecialBuff = new Dictionary<int, UnitAwakenHeroConfig>();
			dict.Foreach(delegate(int key, UnitAwakenHeroConfig value)
			{
				if (!m_Dictionary.ContainsKey(value.UnitId))
				{
					m_Dictionary.Add(value.UnitId, new List<UnitAwakenHeroConfig>());
				}
				m_Dictionary[value.UnitId].Add(value);
				if (value.SkillType == 5)
				{
					// The single-row maps use Add, so a second row of the same kind for one unit
					// throws while loading.
					m_MainSkill.Add(value.UnitId, value);
				}
				if (value.SkillType == 3)
				{
					// A type 3 row with an index other than 2, 3 or 4 is kept only in the per-unit
					// list.
					switch (value.ChildSkillIndex)
					{
					case 2:
						m_ChildSkill2.Add(value.UnitId, value);
						break;
					case 3:
						m_ChildSkill3.Add(value.UnitId, value);
						break;
					case 4:
						m_ChildSkill4.Add(value.UnitId, value);
						break;
					}
				}
				if (value.SkillType == 4)
				{
					m_JobSkill.Add(value.UnitId, value);
				}
				if (value.SkillType == 6)
				{
					m_SpecialBuff.Add(value.UnitId, value);
				}
				// Creates the unit's cd-buff list before any type 1 row is filed, so later lookups
				// find an entry for each unit that has rows.
				if (!m_CdBuffs.ContainsKey(value.UnitId))
				{
					m_CdBuffs.Add(value.UnitId, new List<UnitAwakenHeroConfig>());
				}
				if (value.SkillType == 1)
				{
					m_CdBuffs.Add(value.UnitId, value);
				}
			});
			foreach (List<UnitAwakenHeroConfig> value2 in m_Dictionary.Values)
			{
				// Orders each unit's rows by SubId through a SortHelper key.
				value2.SortQ((UnitAwakenHeroConfig v) =>
				{
					ulong sortValue = 0uL;
					SortHelper.SetSortValueBits(ref sortValue, 0, 10, v.SubId, false);
					return sortValue;
				}, true);
			}
			foreach (List<UnitAwakenHeroConfig> value3 in m_CdBuffs.Values)
			{
				value3.SortQ((UnitAwakenHeroConfig v) =>
				{
					ulong sortValue = 0uL;
					SortHelper.SetSortValueBits(ref sortValue, 0, 10, v.SubId, false);
					return sortValue;
				}, true);
			}
		}

		public bool HaveAwakenData(int unitid)
		{
			if (m_Dictionary.ContainsKey(unitid))
			{
				return true;
			}
			return false;
		}

		public List<UnitAwakenHeroConfig> GetCongfigs(int unitid)
		{
			if (m_Dictionary.ContainsKey(unitid))
			{
				return m_Dictionary[unitid];
			}
			return null;
		}

		/// <summary>
		/// Returns the first row whose SubId equals awaken exactly, or null.
		/// </summary>
		public UnitAwakenHeroConfig GetCongfig(int unitid, int awaken)
		{
			if (m_Dictionary.ContainsKey(unitid))
			{
				foreach (UnitAwakenHeroConfig item in m_Dictionary[unitid])
				{
					if (item.SubId == awaken)
					{
						return item;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The job row counts as unlocked once awaken reaches its SubId; before that, this returns
		/// null.
		/// </summary>
		public UnitAwakenHeroConfig GetJobConfig(int unitid, int awaken)
		{
			if (m_JobSkill.ContainsKey(unitid))
			{
				UnitAwakenHeroConfig unitAwakenHeroConfig = m_JobSkill[unitid];
				if (unitAwakenHeroConfig.SubId <= awaken)
				{
					return unitAwakenHeroConfig;
				}
			}
			return null;
		}

		public UnitAwakenHeroConfig GetNextCongfig(int unitid, int awaken)
		{
			if (m_Dictionary.ContainsKey(unitid))
			{
				foreach (UnitAwakenHeroConfig item in m_Dictionary[unitid])
				{
					// Finds the row one step above the current awaken level, for example SubId 3
					// for awaken 2.
					if (item.SubId == awaken + 1)
					{
						return item;
					}
				}
			}
			return null;
		}

		public bool AwakenMainSkill(int unitid, int awaken, int level)
		{
			if (m_MainSkill.ContainsKey(unitid))
			{
				UnitAwakenHeroConfig unitAwakenHeroConfig = m_MainSkill[unitid];
				// True only when awaken has reached the row's SubId and level meets its
				// LevelLimit.
				if (unitAwakenHeroConfig.SubId <= awaken && level >= unitAwakenHeroConfig.LevelLimit)
				{
					return true;
				}
			}
			return false;
		}

		public bool AwakenChildSkill(int unitid, int awaken, int index, int level)
		{
			// Each child map holds rows filed by their ChildSkillIndex, so only the map matching
			// index can pass the index test. Example: index 3, awaken 2 and a row with SubId 2 and
			// LevelLimit 10 give true at level 12 and false at level 9.
			if (m_ChildSkill2.ContainsKey(unitid))
			{
				UnitAwakenHeroConfig unitAwakenHeroConfig = m_ChildSkill2[unitid];
				if (unitAwakenHeroConfig.SubId <= awaken && index == unitAwakenHeroConfig.ChildSkillIndex && level >= unitAwakenHeroConfig.LevelLimit)
				{
					return true;
				}
			}
			if (m_ChildSkill3.ContainsKey(unitid))
			{
				UnitAwakenHeroConfig unitAwakenHeroConfig2 = m_ChildSkill3[unitid];
				if (unitAwakenHeroConfig2.SubId <= awaken && index == unitAwakenHeroConfig2.ChildSkillIndex && level >= unitAwakenHeroConfig2.LevelLimit)
				{
					return true;
				}
			}
			if (m_ChildSkill4.ContainsKey(unitid))
			{
				UnitAwakenHeroConfig unitAwakenHeroConfig3 = m_ChildSkill4[unitid];
				if (unitAwakenHeroConfig3.SubId <= awaken && index == unitAwakenHeroConfig3.ChildSkillIndex && level >= unitAwakenHeroConfig3.LevelLimit)
				{
					return true;
				}
			}
			return false;
		}

		public bool HaveAwakenSkill(int unitid, int index)
		{
			// Index 1 means the main skill and 2 to 4 the child skills; job and special buff rows
			// are not reachable here, and any other index gives false.
			switch (index)
			{
			case 1:
				return m_MainSkill.ContainsKey(unitid);
			case 2:
				return m_ChildSkill2.ContainsKey(unitid);
			case 3:
				return m_ChildSkill3.ContainsKey(unitid);
			case 4:
				return m_ChildSkill4.ContainsKey(unitid);
			default:
				return false;
			}
		}

		/// <summary>
		/// Uses the same index mapping as HaveAwakenSkill and returns the row, or null.
		/// </summary>
		public UnitAwakenHeroConfig GetAwakenSkill(int unitid, int index)
		{
			switch (index)
			{
			case 1:
				if (m_MainSkill.TryGetValue(unitid, out var value))
				{
					return value;
				}
				break;
			case 2:
				if (m_ChildSkill2.TryGetValue(unitid, out var value2))
				{
					return value2;
				}
				break;
			case 3:
				if (m_ChildSkill3.TryGetValue(unitid, out var value3))
				{
					return value3;
				}
				break;
			case 4:
				if (m_ChildSkill4.TryGetValue(unitid, out var value4))
				{
					return value4;
				}
				break;
			}
			return null;
		}

		/// <summary>
		/// Collects the unlocked special buff and at most one cd buff.
		/// </summary>
		public List<UnitAwakenHeroConfig> GetAwakenBuffs(int unitid, int awaken)
		{
			List<UnitAwakenHeroConfig> list = new List<UnitAwakenHeroConfig>();
			if (m_SpecialBuff.ContainsKey(unitid))
			{
				UnitAwakenHeroConfig unitAwakenHeroConfig = m_SpecialBuff[unitid];
				if (unitAwakenHeroConfig.SubId <= awaken)
				{
					list.Add(unitAwakenHeroConfig);
				}
			}
			if (m_CdBuffs.ContainsKey(unitid))
			{
				List<UnitAwakenHeroConfig> list2 = m_CdBuffs[unitid];
				UnitAwakenHeroConfig unitAwakenHeroConfig2 = null;
				// Keeps the cd buff with the highest SubId not above awaken, whatever the list
				// order; with SubIds 1, 3 and 5 and awaken 4 it picks 3.
				foreach (UnitAwakenHeroConfig item in list2)
				{
					if (item.SubId <= awaken)
					{
						if (unitAwakenHeroConfig2 == null)
						{
							unitAwakenHeroConfig2 = item;
						}
						else if (item.SubId > unitAwakenHeroConfig2.SubId)
						{
							unitAwakenHeroConfig2 = item;
						}
					}
				}
				if (unitAwakenHeroConfig2 != null)
				{
					list.Add(unitAwakenHeroConfig2);
				}
			}
			return list;
		}

		public override Type ConfigType
		{
			get { return typeof(UnitAwakenHeroConfig); }
		}

		public override string ConfigFile
		{
			get { return "Unit/UnitAwakenHeroConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
