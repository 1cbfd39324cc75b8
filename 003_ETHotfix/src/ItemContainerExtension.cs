/*
 * Extension methods for the item container and item entities. Bind keeps ID2Entity, an index from
 * class id to the entities of that class, in step with additions and removals. GetItemNum,
 * DropItem and CostItem then find items by class id through FindByClassId and GetItem, and remove
 * spent stacks by index. The week card and level-limit box helpers store plain integers on an item
 * under short string keys.
 */
using System.Collections.Generic;

namespace ETHotfix
{
    using ETModel;

    public static class ItemContainerExtension
    {
        public static void Awake(this ItemContainer self)
        {
            self.Bind();
        }

        public static void Bind(ItemContainer self, ItemEns entity, bool add)
        {
            if (add)
                OnAdd(self, entity);
            else
                OnRemove(self, entity);
        }

        private static void OnAdd(ItemContainer self, ItemEns entity)
        {
            List<ItemEns> list;
            // The list for a class is created when its first entity is added. OnRemove leaves an
            // emptied list in place, so a class id may map to an empty list.
            if (!self.ID2Entity.TryGetValue(entity.ClassId, out list))
            {
                list = new List<ItemEns>();
                self.ID2Entity.Add(entity.ClassId, list);
            }

            list.Add(entity);
        }

        private static void OnRemove(ItemContainer self, ItemEns entity)
        {
            List<ItemEns> list;
            if (self.ID2Entity.TryGetValue(entity.ClassId, out list))
            {
                list.Remove(entity);
            }
        }

        ///获得物品总数
        public static int GetItemNum(this ItemContainer self, int classId)
        {
            int amount = 0;
            // Sums Amount over every entity of the class; an unknown class gives 0.
            var list = self.FindByClassId(classId);
            if (list != null)
            {
                foreach (var entity in list)
                {
                    amount += entity.Amount;
                }
            }
            return amount;
        }

        /// <summary>
        /// 返回丢弃总数
        /// </summary>
        /// <param name="self"></param>
        /// <param name="classId"></param>
        /// <returns></returns>
        public static int DropItem(this ItemContainer self, int classId)
        {
            int amount = 0;
            // Limited items may be spread over several entities, so each one found is removed and
            // its amount added to the total. Other classes drop only the single entity that
            // GetItem returns.
            if (ItemConfigCategory.Instance.GetIsLimit(classId))
            {
                var find = self.FindByClassId(classId, true);
                if (find != null)
                {
                    foreach (var entity in find)
                    {
                        amount += entity.Amount;
                        self.Remove(entity.Index);
                    }
                }
            }
            else
            {
                var entity = self.GetItem(classId);
                if (entity != null)
                {
                    amount += entity.Amount;
                    self.Remove(entity.Index);
                }
            }

            return amount;
        }
        /// <summary>
        /// 返回无法消耗的数量
        /// </summary>
        /// <param name="classId"></param>
        /// <param name="amount"></param>
        /// <returns></returns>
        public static int CostItem(this ItemContainer self, int classId, int amount)
        {
            // The return value is the part of amount that could not be paid: 0 when the cost is
            // fully paid, the shortfall otherwise.
            if (ItemConfigCategory.Instance.GetIsLimit(classId))
            {
                amount = CostLimitItem(self, classId, amount);
            }
            else
            {
                var entity = self.GetItem(classId);
                if (entity != null)
                {
                    // The single entity pays first. A stack no larger than the cost is removed
                    // outright; a larger one is reduced and a message 27 with its IID is queued.
                    // Example: a cost of 10 against a stack of 4 removes the stack and leaves 6
                    // for CostLimitItem.
                    if (entity.Amount <= amount)
                    {
                        amount -= entity.Amount;
                        self.Remove(entity.Index);
                    }
                    else
                    {
                        entity.Amount -= amount;
                        amount = 0;
                        self.Domain.AddExtraMessage(27, entity.IID);
                    }
                }

                if (amount > 0)
                {
                    amount = CostLimitItem(self, classId, amount);
                }
            }

            return amount;
        }

        private static int CostLimitItem(this ItemContainer self, int classId, int amount)
        {
            var find = self.FindByClassId(classId);
            if (find != null)
            {
                // Walking from the end takes from the last entities first. It also keeps the loop
                // valid if Remove drops the entity from this same list, since only visited indices
                // shift. Example: amounts [5, 3] and a cost of 4 remove the 3 and cut the 5 to 4,
                // returning 0.
                for (int i = find.Count - 1; i >= 0; i--)
                {
                    if (amount <= 0) break;
                    var entity = find[i];
                    if (entity.Amount <= amount)
                    {
                        amount -= entity.Amount;
                        self.Remove(entity.Index);
                    }
                    else
                    {
                        entity.Amount -= amount;
                        amount = 0;
                        self.Domain.AddExtraMessage(27, entity.IID);
                    }
                }
            }

            return amount;
        }

        public static void SetWeekCardStartTime(this ItemEns self, int day)
        {
            self.SetInt("st", day);
        }
        
        public static int GetWeekCardDayIndex(this ItemEns self)
        {
            // The start day counts as day 1: for a card started on day 10, this returns 3 on day
            // 12.
            return self.Domain.Daily.Day - self.GetInt("st") + 1;
        }
        
        public static void SetWeekCardTimes(this ItemEns self, int times)
        {
            self.SetInt("no", times);
        }
        
        public static int GetWeekCardTimes(this ItemEns self)
        {
            return self.GetInt("no");
        }
        
        /// <summary>
        /// 节日奖池礼盒
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static int GetLevelLimitBox(this ItemEns self)
        {
            return self.GetInt("libox");
        }
        
        public static void SetLevelLimitBox(this ItemEns self, int v)
        {
            self.SetInt("libox", v);
        }
    }
}
