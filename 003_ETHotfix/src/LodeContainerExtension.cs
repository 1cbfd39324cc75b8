/*
 * Extension methods over a role's mine container: lodes are unlocked from config conditions and
 * created as empty records, and daily updates are passed on to each lode. Most queries scan every
 * lode to find where a hero is placed or locked. GetleaveUnusedUnits lists the role's heroes,
 * drops those placed or locked in other lodes plus an explicit exclude list, sorts the rest by
 * their configured mine bonus and returns up to three. CanFreeReceive totals the free counts
 * across all lodes.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
    /// 矿脉容器扩展方法
    /// </summary>
    public static class LodeContainerExtension
    {

        /// <summary>
        /// 尝试解锁矿脉
        /// </summary>
        public static void TryUnlockLode(this LodeContainer self)
        {
            var domain = self.Domain;

            // Nothing unlocks until the role has the lode feature unlocked as a whole.
            if (!domain.IsUnlock(UnlockKind.Lode))
                return;

            foreach (var v in LodesConfigCategory.Instance.Values)
            {
                // Skipping lodes that already have a record means repeated calls never create
                // duplicates.
                if (self.Get(v.Id) != null) // 已解锁
                    continue;

                if (v.Disable)
                    continue;

                switch (v.Unlock)
                {
                    case LodeCondType.Level: //等级解锁
                        {
                            // Inside the switch, continue moves on to the next config entry, so a
                            // failed condition adds nothing; unlock types not listed in the switch
                            // are never unlocked here.
                            if (domain.Level < v.UnlockValue)
                                continue;
                            self.AddLode(v.Id);
                        }
                        break;
                    case LodeCondType.MaxPower://主角战力解锁
                        {
                            if (domain.MaxPower < v.UnlockValue)
                                continue;
                            self.AddLode(v.Id);
                        }
                        break;
                    case LodeCondType.CheckLevel://通关关卡解锁
                        {
                            if (domain.TotalCheckLevel < v.UnlockValue)
                                continue;
                            self.AddLode(v.Id);
                        }
                        break;
                    case LodeCondType.FlashPoint://特殊功能解锁
                        // For this type, UnlockValue is passed to the role's IsUnlock check as the
                        // feature to test, not compared as a threshold.
                        if (domain.IsUnlock(v.UnlockValue))
                        {
                            self.AddLode(v.Id);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 添加新矿脉记录
        /// </summary>
        /// <param name="lodeId"></param>
        public static void AddLode(this LodeContainer self, int lodeId)
        {
            // Ids with no config entry are ignored; otherwise a record keyed by the id's string
            // form is created with empty data.
            var cfgitem = LodesConfigCategory.Instance.Get(lodeId);
            if (cfgitem != null)
            {
                self.New(lodeId.ToString(), new DData());
                TA.LogMineUnlock(self.Domain, lodeId);
            }
        }


        /// <summary>
        /// 检查锁状态
        /// </summary>
        /// <param name="lode"></param>
        /// <returns></returns>
        public static bool CheckLock(this LodeContainer self, int lode)
        {
            // Returns true while the lode has no record, meaning it is still locked.
            return self.Get(lode) == null;
        }

        /// <summary>
        /// 矿脉每日更新
        /// </summary>
        public static void UpdateDaily(this LodeContainer self)
        {
            foreach (LodeEns v in self.Values)
            {
                v.OnDaily();
            }
        }

        /// <summary>
        /// 检查英雄锁定状态
        /// </summary>
        /// <param name="self">3类</param>
        /// <param name="iid">英雄唯一id</param>
        /// <param name="exclude">排除检查的矿id</param>
        public static bool CheckHeroLock(this LodeContainer self, long iid, int exclude)
        {
            // Lodes without a LockHeros list are skipped.
            foreach (LodeEns entry in self.Values)
            {
                if (entry.LockHeros == null)
                    continue;
                foreach (var hero in entry.LockHeros)
                    if (hero == iid && exclude != entry.ID)
                        return true;
            }
            return false;
        }

        /// <summary>
        /// 检查当前英雄结算状态
        /// </summary>
        /// <param name="self"></param>
        /// <param name="iid"></param>
        public static bool CheckHeroSettle(this LodeContainer self, long iid)
        {
            foreach (LodeEns v in self.Values)
            {
                // Both this method and GetHeroInLodeEns stop at the first lode whose IsEntryHero
                // returns true.
                if (v.IsEntryHero(iid))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 获取英雄所在LodeEns
        /// </summary>
        /// <param name="self"></param>
        /// <param name="iid"></param>
        /// <returns></returns>
        public static LodeEns GetHeroInLodeEns(this LodeContainer self, long iid)
        {
            foreach (LodeEns v in self.Values)
            {
                if (v.IsEntryHero(iid))
                    return v;
            }
            return null;
        }

        /// <summary>
        /// 获取剩余未使用的英雄
        /// </summary>
        /// <param name="self"></param>
        /// <param name="excludeHeros">被排除的英雄(只限目前没有进</param>
        /// <returns></returns>
        public static List<UnitEns> GetleaveUnusedUnits(this LodeContainer self, int excludeId, long[] excludeHeros)
        {
            var allUnits = new List<UnitEns>();
            foreach (UnitEns v in self.Domain.UnitContainer.Values)
                if (v.IsHero())
                    allUnits.Add(v);

            foreach (LodeEns entry in self.Values)
            {
                // 剔除正在使用的英雄(其他矿脉中)
                if (entry.EntryHero != null && entry.EntryHero.Length != 0 && entry.ID != excludeId)
                {
                    foreach (var vh in entry.EntryHero)
                    {
                        allUnits.Remove(self.Domain.UnitContainer.GetUnit(vh));
                    }
                }

                //剔除锁定的英雄（其他的矿脉中）
                if (entry.LockHeros != null && entry.LockHeros.Count > 0 && entry.ID != excludeId)
                {
                    foreach (var v in entry.LockHeros)
                    {
                        allUnits.Remove(self.Domain.UnitContainer.GetUnit(v));
                    }
                }
            }

            // 剔除锁定的英雄（这个矿脉中）
            if (excludeHeros != null && excludeHeros.Length > 0)
            {
                // These are removed whichever lode they belong to.
                foreach (var v in excludeHeros)
                {
                    allUnits.Remove(self.Domain.UnitContainer.GetUnit(v));
                }
            }

            //上阵英雄附加矿产收益系数不同到品阶不同，降序排序
            allUnits.SortQ(a =>
            {
                ulong result = 0;
                //英雄附加矿产收益系数小数点后3位
                result.SetSortValueBits(0, 10,
                    (int)(LodeHeroAdditionConfigCategory.Instance.GetAdditionByHero(a.UnitId, (Quality)a.Quality) * 1000),
                    true);
                return result;
            }, true);

            //获取前3个英雄(升序取出或者降序排序后直接取出前3个)
            var resultList = new List<UnitEns>();
            // Takes the smaller of the list size and 3; with two candidates both are returned, and
            // with none the result is empty.
            for (int i = 0; i < (allUnits.Count < 3 ? allUnits.Count : 3); i++)
            {
                resultList.Add(allUnits[i]);
            }
            return resultList;
        }

        /// <summary>
        /// 矿脉是否能免费领取
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static bool CanFreeReceive(this LodeContainer self)
        {
            int freeCount = 0;
            foreach (LodeEns v in self.Values)
            {
                // Totals free counts over all lodes; an empty container gives 0, so the method
                // returns false.
                freeCount += v.GetFreeCount();
            }
            return freeCount > 0;
        }
    }
}
