/*
 * Maintains two lookup tables over special unit entities: ID2List groups instance ids (IID) by
 * UnitId, and Type2List groups them by Type. Bind takes an add flag. Adding fills both tables
 * without duplicates and then awakens the entity. Removing takes the IID out of both tables and
 * deletes a key once its list is empty. The query helpers read these tables and return the stored
 * lists themselves, or null when a key is absent. Callers must null-check, and changing a returned
 * list changes the table.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public static class SpecialUnitContainerExtension
    {
        public static void Awake(this SpecialUnitContainer self)
        {
            self.Bind();
        }
        
        public static void Bind(SpecialUnitContainer self, UnitEns entity, bool add)
        {
            if (add)
            {
                OnAdd(self, entity);
                return;
            }
            OnRemove(self, entity);
        }
        
        /// <summary>
        /// 增加
        /// </summary>
        /// <param name="entity"></param>
        private static void OnAdd(SpecialUnitContainer self, UnitEns entity)
        {
            // 写入关系表
            if (!self.ID2List.ContainsKey(entity.UnitId))
            {
                // Lists are created per key on first use, and the Contains checks keep a repeated
                // add from storing the same IID twice.
                self.ID2List[entity.UnitId] = new List<long>();
            }
            if (!self.ID2List[entity.UnitId].Contains(entity.IID))
            {
                self.ID2List[entity.UnitId].Add(entity.IID);
            }
            if (!self.Type2List.ContainsKey(entity.Type))
            {
                self.Type2List[entity.Type] = new List<long>();
            }
            if (!self.Type2List[entity.Type].Contains(entity.IID))
            {
                self.Type2List[entity.Type].Add(entity.IID);
            }

            // The entity is awakened only on add; removal does nothing beyond updating the tables.
            entity.Awake();
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="entity"></param>
        private static void OnRemove(SpecialUnitContainer self, UnitEns entity)
        {
            // 清理关系表
            if (self.ID2List.ContainsKey(entity.UnitId) && self.ID2List[entity.UnitId].Remove(entity.IID) &&
                self.ID2List[entity.UnitId].Count == 0)
            {
                // Remove returns false when the IID was not listed, so a key is deleted only when
                // this call emptied its list.
                self.ID2List.Remove(entity.UnitId);
            }
            if (self.Type2List.ContainsKey(entity.Type) && self.Type2List[entity.Type].Remove(entity.IID) &&
                self.Type2List[entity.Type].Count == 0)
            {
                self.Type2List.Remove(entity.Type);
            }
        }
        
        #region 特殊类型方法

        /// <summary>
        /// 直接获取,无容错
        /// </summary>
        /// <param name="self"></param>
        /// <param name="unitId"></param>
        /// <returns></returns>
        public static List<long> GetSpecialUnitList(this SpecialUnitContainer self, int unitId)
        {
            if (self.ID2List.TryGetValue(unitId, out var list))
            {
                return list;
            }
            return null;
        }
        
        /// <summary>
        /// 直接获取,无容错
        /// </summary>
        /// <param name="self"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static List<long> GetUnitIIdList(this SpecialUnitContainer self, UnitEnsType type)
        {
            if (self.Type2List.TryGetValue((int)type, out var list))
            {
                return list;
            }
            return null;
        }

        /// <summary>
        /// 直接获取,无容错
        /// </summary>
        /// <param name="self"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static List<UnitEns> GetUnitEnsList(this SpecialUnitContainer self, UnitEnsType type)
        {
            if (self.Type2List.TryGetValue((int)type, out var iidList))
            {
                List<UnitEns> result = new List<UnitEns>();
                // IIDs that GetSpecialUnit cannot resolve are skipped, so the result may be
                // shorter than the stored list. Unlike GetUnitIIdList, this returns a new list
                // each call.
                foreach (long iid in iidList)
                {
                    UnitEns unitEns = self.GetSpecialUnit(iid);
                    if (unitEns != null)
                    {
                        result.Add(unitEns);
                    }
                }
                return result;
            }
            return null;
        }

        public static int GetCount(this SpecialUnitContainer self, int classId)
        {
            // Gives the number of IIDs registered under this UnitId, or 0 when none are
            // registered.
            if (self.ID2List.TryGetValue(classId, out var list))
            {
                return list.Count;
            }
            return 0;
        }

        public static bool IsHaveSpecialUnit(this SpecialUnitContainer self, long iid)
        { 
            // Scans every entity linearly instead of using the tables, so its cost grows with the
            // container size.
            foreach (UnitEns item in self.Values)
            {
                if (item.IID == iid)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
