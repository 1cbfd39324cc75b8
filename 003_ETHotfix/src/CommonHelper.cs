/*
 * Lookups built from CommonConfig arrays: ground-against unit ids, skills whose control CD is
 * restarted, wall levels, per-race tower open days and per-chapter level counts. The sets and
 * dictionaries for ground units, control skills, race tower days and chapter levels are built on
 * first use and reused afterwards. CommonHelper.Instance returns the same CommonExHelper
 * singleton.
 */
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
	[HideInHierarchy]
	public class CommonExHelper : SingleComponent<CommonExHelper>
	{
		private HashSet<int> m_GroundAgainst;//不受抗空影响的伤害id
		private HashSet<int> m_ControlRestartCD;//受专精影响的技能Id
		private Dictionary<int, bool> m_MainWallLevel;
		private Dictionary<int, HashSet<int>> m_RaceTowerOpenDict;

		/// <summary>
		/// 是否是地面怪
		/// </summary>
		public bool IsGroundAgainst(int unitId)
		{
			if (m_GroundAgainst == null)
			{
				m_GroundAgainst = new HashSet<int>(CommonConfig.GroundAgainst);			
			}
			return m_GroundAgainst.Contains(unitId);
		}


		/// <summary>
		/// 受专精控制时间cd加成的有：护盾，恢复，限制，冰冻，减速
		/// </summary>
		public bool IsControlRestartCD(int skillId)
		{
			if (m_ControlRestartCD == null)
			{
				m_ControlRestartCD = new HashSet<int>(CommonConfig.ControlRestartCD);			
			}
			return m_ControlRestartCD.Contains(skillId);
		}


		/// <summary>
		/// 获取冲塔解锁关卡
		/// </summary>
		public bool GetIsWallLevel(int level)
		{
			var array = CommonConfig.MainWallLevel;
			// The dictionary is created once, but the array entries are written on every call;
			// rewriting the same keys leaves the answer unchanged. An empty or null array returns
			// false while the dictionary is still unbuilt.
			if (m_MainWallLevel == null)
			{
				if (array == null || array.Length == 0)
				{
					return false;
				}
				m_MainWallLevel = new Dictionary<int, bool>();
			}
			for (int i = 0; i < array.Length; ++i)
			{
				m_MainWallLevel[array[i]] = true;
			}
			return m_MainWallLevel.ContainsKey(level);
		}


		public HashSet<int> GetRaceTowerOpenDay(int race)
		{
			if (m_RaceTowerOpenDict == null)
			{
				m_RaceTowerOpenDict = new Dictionary<int, HashSet<int>>();
				// Only races listed in RaceTowerOpenRaces get a set. Days 1 to 7 are added from
				// RaceTowerOpen_1..7 to each race in that day's array, and races missing from the
				// list are ignored.
				for (int i = 0; i < CommonConfig.RaceTowerOpenRaces.Length; i++) {
					m_RaceTowerOpenDict[CommonConfig.RaceTowerOpenRaces[i]] = new HashSet<int>();
				}
				AddArray(1, CommonConfig.RaceTowerOpen_1);
				AddArray(2, CommonConfig.RaceTowerOpen_2);
				AddArray(3, CommonConfig.RaceTowerOpen_3);
				AddArray(4, CommonConfig.RaceTowerOpen_4);
				AddArray(5, CommonConfig.RaceTowerOpen_5);
				AddArray(6, CommonConfig.RaceTowerOpen_6);
				AddArray(7, CommonConfig.RaceTowerOpen_7);
				void AddArray(int day, int[] array)
				{
					for (int i = 0; i < array.Length; ++i) 
					{
						if (m_RaceTowerOpenDict.ContainsKey(array[i]))
						{
							m_RaceTowerOpenDict[array[i]].Add(day);
						}
					}
				}
			}
			// An unknown race gets a new empty set, while a known race gets the cached set itself.
			if (!m_RaceTowerOpenDict.TryGetValue(race, out var open))
			{
				return new HashSet<int>();
			}
			return open;
		}

		private Dictionary<int, int> m_ChapterLevelNum;
		public int GetLevelNum(int chapter)
		{
			if (m_ChapterLevelNum == null)
			{
				var val = CommonConfig.MainChapterLevel;
				m_ChapterLevelNum = CommonUtil.Array2Dict(val);
			}

			// A chapter missing from the dictionary gives 0.
			return m_ChapterLevelNum.GetValueOrDefault(chapter);
		}
	}

	public static class CommonHelper
	{
		public static CommonExHelper Instance => CommonExHelper.Instance;
	}
}
