/*
 * Extension methods for holy items, each stored under its unit id as a string key. They create an
 * item only for unit ids in HolyItemOwners, set its level within the unit's maximum, remove it,
 * and average the highest levels. Creating an item and changing its level both end in
 * GiftPackComponent.TryPushHoly.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public static class HolyItemContainerExtension
	{
		public static void Awake(this HolyItemContainer self)
		{
		}
		
        /// <summary>
        /// 取最高等级前num个圣物的平均等级
        /// 计算结果应为整数，向下舍入
        /// </summary>
        /// <param name="self"></param>
        /// <param name="num"></param>
        /// <returns></returns>
		public static int GetEqualHolyLevel(this HolyItemContainer self, int num)
		{
			if (self.Values.Count == 0)
				return -1;
			int range = self.Count < num ? self.Count : num;
			List<int> levelList = new List<int>();
			foreach (HolyItemEns item in self.Values)
				levelList.Add(item.Level);
			SortHelper.SortQ(levelList, ((e) =>
			{
				var tmp = 0UL;
				tmp.SetSortValueBits(0, 20, e);
				return tmp;
			}), true);
			int result = 0;
			for (int i = 0; i < range; i++)
			{
				result += levelList[i];
			}

			// The zero check also covers num of 0 or less, where range is 0 and the division below
			// would otherwise fail. Example: first two sorted levels 5 and 4 with num 2 give 9 / 2
			// = 4.
			if (result == 0)
				return 0;
			return result / range;
		}

		public static HolyItemEns AddHolyItem(this HolyItemContainer self, int unitId)
		{
			if (!HolyItemConfigCategory.Instance.HolyItemOwners.Contains(unitId))
				return null;
			var entity = self.Query<HolyItemEns>(unitId.ToString()) ?? self.New(unitId.ToString(), new DData()) as HolyItemEns;
			ETModel.SingleComponent<GiftPackComponent>.Instance.TryPushHoly(self.Domain, entity);
			return entity;
		}

		public static HolyItemEns SetHolyItemLevel(this HolyItemContainer self, int unitId, int level)
		{
			var maxLevel = HolyItemConfigCategory.Instance.GetHolyItemMaxLevelForUnit(unitId);
			if (level > maxLevel)
				return null;
			// When the item did not exist, AddHolyItem has already run TryPushHoly once, so the
			// push runs a second time after the level is set.
			var entity = self.Query<HolyItemEns>(unitId.ToString()) ?? self.AddHolyItem(unitId);
			entity.Level = level;
			TA.LogHolyItemUpgrade(self.Domain.Player,unitId, level);
			ETModel.SingleComponent<GiftPackComponent>.Instance.TryPushHoly(self.Domain, entity);
			return entity;
		}

		public static void RemoveHolyItem(this HolyItemContainer self, int unitId)
		{
			self.Remove(unitId.ToString());
		}
	}
}
