/*
 * Static helpers for building sort keys and testing enum flags. Each sort function packs several
 * fields of a unit or item into one ulong through SortHelper.SetSortValueBits, giving each field
 * its own bit offset and width. A single integer comparison then orders by all of those fields.
 * Most Is extensions test flags with bitwise AND; the BoxType one compares for equality instead.
 */
namespace ETHotfix
{
    using System.Collections.Generic;
    using ETModel;

    public static class CompareUtil
    {
        public static ulong SortUnitId(UnitEns tempEns)
        {
            ulong sortValue = 0;
            // A null entity packs unit id 0.
            SortHelper.SetSortValueBits(ref sortValue, 0, 17, tempEns?.UnitId ?? 0);

            return sortValue;
        }

        public static bool Is(this ShopTag t1, ShopTag t2)
        {
            // True when the two flag sets share any bit, not only when all of t2 is present in t1.
            return ((t1 & t2) != 0);
        }
        
        public static bool Is(this BoxType t1, BoxType t2)
        {
            return t1 == t2;
        }
        
        public static bool IsShowRace(this BattleType t1)
        {
            switch (t1)
            {
                case BattleType.Ladder:
                case BattleType.RaceTower:
                case BattleType.Trial:
                case BattleType.LegionWar:
                case BattleType.LegionWarRaid:
                    return true;
            }
            return false;
        }
        public static bool Is(this ItemType a, ItemType b)
        {
            return ((a & b) != 0);
        }
        public static bool Is(this EquipType a, EquipType b)
        {
            return ((a & b) != 0);
        }
        /// <summary>
        /// Binary search over a list sorted in ascending order. An exact match returns its index.
        /// Otherwise isEqual picks the fallback: negative returns the index of the largest element
        /// below value, positive the smallest element above it, and zero returns -1. For example,
        /// searching [10, 20, 30] for 25 first sees 20 (no = 1 if negative), then 30 (no = 2 if
        /// positive). An empty list returns -1.
        /// </summary>
        public static int BinarySearch(List<int> arr, int value, int isEqual)
        {
            int left = 0;
            int right = arr.Count - 1;
            int no = -1;
            while (left <= right)
            {
                var mid = (left + right) / 2;
                if (value == arr[mid])
                {
                    return mid;
                }
                else if (value > arr[mid])
                {
                    left = mid + 1;
                    if (isEqual < 0) no = mid;
                }
                else
                {
                    right = mid - 1;
                    if (isEqual > 0) no = mid;
                }
            }
            return no;
        }

        public static ulong ResonateScoreSort(UnitEns unitEns)
        {
            ulong sortValue = 0;
            // IID is reduced modulo 1,000,000 so it fits the 23-bit low field, which holds values
            // up to 8,388,607.
            SortHelper.SetSortValueBits(ref sortValue, 0, 23, (int)(unitEns.IID % 1000000));
            SortHelper.SetSortValueBits(ref sortValue, 23, 17, unitEns.UnitId);
            SortHelper.SetSortValueBits(ref sortValue, 40, 10, UnitQualityConfigCategory.Instance.GetQualityNo(unitEns.Quality, (int)unitEns.Config().ExQuality));
            SortHelper.SetSortValueBits(ref sortValue, 50, 10, unitEns.Level);

            return sortValue;
        }


        /// <summary>
        /// 英雄专属道具
        /// </summary>
        /// <param name="role"></param>
        /// <param name="item"></param>
        public static ulong HolyItemScoreSort(Role role, (int item, int amount) item)
        {
            ulong sortValue = 0;
            var team = role.GetTeam(TeamType.Common);
            SortHelper.SetSortValueBits(ref sortValue, 0, 20, item.item);
            // Sets bit 21 when the common team holds no unit whose id equals the item id.
            SortHelper.SetSortValueBits(ref sortValue, 21, !team.HasUnitId(item.item));
            // The amount field spans bits 25..56, above the item id in bits 0..19 and the flag at
            // bit 21.
            SortHelper.SetSortValueBits(ref sortValue, 25, 32, item.amount);

            return sortValue;
        }

        public static ulong GetTeamHeroScoreSort(DData data)
        {
            ulong score = 0;
            var unitId = data.QueryInt("UnitId");
            var unit = UnitConfigCategory.Instance.Get(unitId);
            var level = data.QueryInt("Level");
            SortHelper.SetSortValueBits(ref score, 0, 17, unitId);
            SortHelper.SetSortValueBits(ref score, 17, 10, UnitQualityConfigCategory.Instance.GetQualityNo(unit.Quality, (int)unit.ExQuality));
            SortHelper.SetSortValueBits(ref score, 27, 20, level);
            SortHelper.SetSortValueBits(ref score, 47, unit.IsHero);

            return score;
        }
        /// <summary>
        /// Builds the same layout as the DData overload, reading unit id and level straight from
        /// the entity instead of querying keys.
        /// </summary>
        public static ulong GetTeamHeroScoreSort(UnitEns ens)
        {
            ulong score = 0;
            var unitId = ens.UnitId;
            var unit = UnitConfigCategory.Instance.Get(unitId);
            var level = ens.Level;
            SortHelper.SetSortValueBits(ref score, 0, 17, unitId);
            SortHelper.SetSortValueBits(ref score, 17, 10, UnitQualityConfigCategory.Instance.GetQualityNo(unit.Quality, (int)unit.ExQuality));
            SortHelper.SetSortValueBits(ref score, 27, 20, level);
            SortHelper.SetSortValueBits(ref score, 47, unit.IsHero);

            return score;
        }

        /// <summary>
        /// Builds the shared key: unit index in bits 0..9, awaken in 10..15, equipment count in
        /// 16..17, emblem count in 18..19 and quality index in 20..29. EnsSortQuality uses this key
        /// unchanged, so quality is its highest field.
        /// </summary>
        public static ulong EnsSortBase(UnitEns ens)
        {
            ulong score = 0;
            var unitId = ens.UnitId;
            var unit = unitId.ToUnit();
            SortHelper.SetSortValueBits(ref score, 0, 10, UnitConfigCategory.Instance.GetUnitIndex(unitId));
            SortHelper.SetSortValueBits(ref score, 10, 6, ens.Awaken);
            SortHelper.SetSortValueBits(ref score, 16, 2, ens.GetNormalAndResonanceEquipAmount());
            SortHelper.SetSortValueBits(ref score, 18, 2, ens.GetEmblemCount());
            SortHelper.SetSortValueBits(ref score, 20, 10, UnitQualityConfigCategory.Instance.GetQualityNo(unit.Quality, (int)unit.ExQuality));
            return score;
        }
        public static ulong EnsSortLevel(UnitEns ens)
        {
            ulong score = EnsSortBase(ens);
            // Level sits in bits 30..49, above the quality index of the base key.
            SortHelper.SetSortValueBits(ref score, 30, 20, ens.Level);

            return score;
        }
        public static ulong EnsSortQuality(UnitEns ens)
        {
            ulong score = EnsSortBase(ens);

            return score;
        }
        public static ulong EnsSortPower(UnitEns ens)
        {
            ulong score = EnsSortBase(ens);
            // Power, shortened by MathUtil.ShortLong, fills bits 35..59, leaving bits 30..34
            // empty.
            SortHelper.SetSortValueBits(ref score, 35, 25, MathUtil.ShortLong(ens.Power));

            return score;
        }
    }
}
