/*
 * Answers slot questions from the unit slot config tables: level configs in a range, a unit's slot
 * step, the slots a team may fill, and the base record for one slot.
 */
using System.Collections.Generic;
using ETModel;
using UnityEngine;

namespace ETHotfix
{
    [HideInHierarchy]
    public class SlotHelper : SingleComponent<SlotHelper>
    {
		/// <summary>
		/// Skips bLevel and includes eLevel, so bLevel 2 and eLevel 4 query levels 3 and 4; returns
		/// null rather than an empty list when no level has a config.
		/// </summary>
		public List<UnitSlotConfig> GetLevelConfigs(int bLevel, int eLevel)
		{
			List<UnitSlotConfig> result = null;
			for (int i = bLevel + 1; i <= eLevel; i++)
			{
				var config = UnitSlotConfigCategory.Instance.GetLevelConfig(i);
				if (config != null)
				{
					if (result == null)
					{
						result = new List<UnitSlotConfig>();
					}
					result.Add(config);
				}
			}
			return result;
		}

		/// <summary>
		/// 国王槽位步数
		/// 国王特殊处理
		/// </summary>
		public int GetSlotStep(int level, int unitId = 0)
		{
			// Any positive unitId other than 90001 gets 3 at once; unitId 0 or 90001 takes the
			// castle step for the level, capped at 3.
			int result = 3;
			if (unitId > 0 && unitId != 90001)
				return result;

			return Mathf.Min(UnitSlotConfigCategory.Instance.GetCastleStep(level), result);
		}

		/// <summary>
		/// 获取英雄可上阵列表
		/// </summary>
		public List<int> GetUnlockList(TeamData team)
		{
			// A team with no slots, or flagged IsRobot, treats every configured slot as unlocked.
			bool isRobot = team.GetSlots() == null || team.Data?.QueryBoolean("IsRobot") == true;
			List<int> unlocks = Pools.GetList<int>();
			foreach (var config in UnitSlotConfigCategory.Instance.Values)
			{
				if (isRobot || team.IsSlotUnlock(config.Id))
				{
					unlocks.Add(config.Id);
				}
			}
			return unlocks;
		}

		/// <summary>
		/// 创建Slot基础数据
		/// </summary>
		public DData BuildSlot(int slot,  int classId,int level, int quality = 0)
		{
			DData result = new DData();
			result.SetInt("Slot", slot);
			result.SetInt("UnitId", classId);
			result.SetInt("Level", level);
			if (quality > 0)
			{
				result.SetInt("Quality", quality);
			}
			else
			{
				// Quality is derived from class and level only when none is passed.
				result.SetInt("Quality",UnitQualityConfigCategory.Instance.GetQualityByLv(classId,ref level));
			}
			return result;
		}
	}
}
