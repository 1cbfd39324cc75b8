/*
 * Keeps two indexes over a UnitContainer's entities and answers queries against them: ID2List maps
 * a unit config id to the IIDs of owned units, and Quality2List maps a quality to IIDs. Bind
 * routes each add or removal to OnAdd or OnRemove, which update ID2List, HeroCount and the quality
 * index together. BeforeEnsRefresh and AfterEnsRefresh move an entity between quality buckets
 * around an incremental refresh. Queries either scan self.Values, casting each entry to UnitEns,
 * or look up IIDs through ID2List and resolve them with GetUnit. Aggregates such as GetEqualLevel
 * average a value over a hero count that is clamped to the number of heroes present.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ETModel;
using NLog;

namespace ETHotfix
{
    public static class UnitContainerExtension
    {
        /// <summary>
        /// DoAwake has an empty body in this class, so the container's own Bind call is the only
        /// work done here.
        /// </summary>
        public static void Awake(this UnitContainer self)
        {
            self.Bind();
            self.DoAwake();
        }

        /// <summary>
        /// Returns the list object held inside ID2List rather than a new list, so a caller that
        /// sorts or edits it changes the index itself. Returns null for an id with no entry.
        /// </summary>
        public static List<long> GetUnitList(this UnitContainer self, int unitId)
        {
            if (self.ID2List.TryGetValue(unitId, out var units))
                return units;
            return null;
        }
        
        public static int GetCount(this UnitContainer self, int classId)
        {
            if (self.ID2List.TryGetValue(classId, out var result))
            {
                return result.Count;
            }
            return 0;
        }
        
        /// <summary>
        /// True only when the id has a list and that list is non-empty. OnRemove already drops
        /// emptied lists, and the count check covers an empty one anyway.
        /// </summary>
        public static bool HasUnit(this UnitContainer self, int classId)
        {
            return self.ID2List.TryGetValue(classId, out var result) && result.Count > 0;
        }
        
        /// <summary>
        /// Hands out the live dictionary, so callers see later adds and removals and can alter the
        /// index.
        /// </summary>
        public static Dictionary<int, List<long>> GetAllUnitsByClassId(this UnitContainer self)
        {
            return self.ID2List;
        }
        
        /// <summary>
        /// Scans every entity in the container, so the result follows the order in which Values
        /// enumerates. With removeInTeam set, units that report IsInTeam are left out.
        /// </summary>
        public static List<long> GetUnitsByUnitType(this UnitContainer self, UnitType unitType, bool removeInTeam = false)
        {
            List<long> result = new List<long>() ;
            foreach (var e in self.Values)
            {
                UnitEns ens = (UnitEns)e;
                if (unitType.Is(ens.Config().UnitType))
                {
                    if (removeInTeam && ens.IsInTeam())
                        continue;
                    result.Add(ens.IID);
                }
            }
            return result;
        }

        /// <summary>
        /// Because &amp;&amp; short-circuits, the selector runs only for units whose config type
        /// already matches.
        /// </summary>
        public static List<long> GetUnitsByUnitType(this UnitContainer self, UnitType unitType, Func<UnitEns, bool> selector)
        {
            List<long> result = new List<long>() ;
            foreach (var e in self.Values)
            {
                UnitEns ens = (UnitEns)e;
                if (unitType.Is(ens.Config().UnitType)
                    && selector(ens))
                {
                    result.Add(ens.IID);
                }
            }
            return result;
        }
        
        /// <summary>
        /// Needs an exact quality match and a hero unit. Non-hero units are skipped even when their
        /// quality matches.
        /// </summary>
        public static List<long> GetUnitsByQuality(this UnitContainer self, int quality, bool removeInTeam = false)
        {
            List<long> result = new List<long>() ;
            foreach (var e in self.Values)
            {
                UnitEns ens = (UnitEns)e;
                if (ens.Quality != quality)
                    continue;
                
                if (!ens.IsHero())
                    continue;
                
                if (removeInTeam && ens.IsInTeam())
                    continue;
                
                result.Add(ens.IID);
            }
            return result;
        }
        
        /// <summary>
        /// Same filter as GetUnitsByQuality, except the quality test is IsQualityGreaterOrEqual
        /// instead of equality.
        /// </summary>
        public static List<long> GetUnitsQualityGreaterOrEqual(this UnitContainer self, int quality, bool removeInTeam = false)
        {
            List<long> result = new List<long>() ;
            foreach (var e in self.Values)
            {
                UnitEns ens = (UnitEns)e;
                if (ens.Quality.IsQualityGreaterOrEqual(quality) == false)
                    continue;
                
                if (!ens.IsHero())
                    continue;
                
                if (removeInTeam && ens.IsInTeam())
                    continue;
                
                result.Add(ens.IID);
            }
            return result;
        }

        /// <summary>
        /// Returns the entities themselves rather than IIDs. sortType 0 sorts by level, 1 by
        /// quality and 2 by power. Any other value leaves the list in scan order.
        /// </summary>
        public static List<UnitEns> GetSortUnitsByUnitType(this UnitContainer self, UnitType unitType, int sortType = 0)
        {
            List<UnitEns> result = new List<UnitEns>() ;
            foreach (var e in self.Values)
            {
                UnitEns ens = (UnitEns)e;
                if (unitType.Is(ens.Config().UnitType))
                {
                    result.Add(ens);
                }
            }

            if (result.Count > 0)
            {
                switch (sortType)
                {
                    case 0:
                        result.SortQ(CompareUtil.EnsSortLevel);
                        break;
                    case 1:
                        result.SortQ(CompareUtil.EnsSortQuality);
                        break;
                    case 2:
                        result.SortQ(CompareUtil.EnsSortPower);
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Picks one IID per config id of the given type. An excluded id is skipped. An id found in
        /// selectDict contributes its preset IID without looking at the container. Any other id
        /// contributes the IID that comes first under EnsSortLevel. Ids with no owned units add
        /// nothing, and the combined list is sorted again at the end.
        /// </summary>
        public static List<long> GetHighLevelHeroIIDs(this UnitContainer self, UnitType unitType,
            IEnumerable<int> excludeList, Dictionary<int, long> selectDict = null)
        {
            var result = new List<long>();
            var units = UnitConfigCategory.Instance.GetUnitIdList(unitType);
            foreach (var unitId in units)
            {
                if (excludeList != null && excludeList.Contains(unitId))
                {
                    continue;
                }

                if (selectDict != null && selectDict.ContainsKey(unitId))
                {
                    result.Add(selectDict[unitId]);
                    continue;
                }

                var unitIIDs = self.GetUnitList(unitId);
                if (unitIIDs == null)
                {
                    continue;
                }
                
                // The sort runs on the list returned by GetUnitList, so it reorders that id's
                // entry inside ID2List. Taking element 0 relies on ID2List never holding an empty
                // list, which OnRemove maintains.
                unitIIDs.SortQ(iid => CompareUtil.EnsSortLevel(self.GetUnit(iid)));
                result.Add(unitIIDs[0]);
            }
            result.SortQ(e => CompareUtil.EnsSortLevel(self.GetUnit(e)));
            return result;
        }

        /// <summary>
        /// Filters by scanning all entities instead of reading ID2List[unitId]. removeLock drops
        /// locked units and removeInTeam drops units that are in a team.
        /// </summary>
        public static List<long> GetUnitsByUnitIdAndQuality(this UnitContainer self, int unitId, int quality,
            bool removeLock = false, bool removeInTeam = false)
        {
            List<long> result = new List<long>();
            foreach (var e in self.Values)
            {
                UnitEns ens = (UnitEns)e;
                if (ens.UnitId == unitId && ens.Quality == quality)
                {
                    if (removeLock && ens.Lock)
                        continue;
                    if (removeInTeam && ens.IsInTeam())
                        continue;
                    result.Add(ens.IID);
                }
            }

            return result;
        }
        
        /// <summary>
        /// Race comes from the config table for each unit's UnitId. Only heroes with the exact
        /// quality pass the filter.
        /// </summary>
        public static List<long> GetUnitsByRaceAndQuality(this UnitContainer self, UnitRace race, int quality,
            bool removeLock = false, bool removeInTeam = false)
        {
            List<long> result = new List<long>();
            foreach (var e in self.Values)
            {
                UnitEns ens = (UnitEns)e;
                if (UnitConfigCategory.Instance.Get(ens.UnitId).UnitRace != race)
                    continue;
                if (ens.Quality != quality)
                    continue;
                if (!ens.IsHero())
                    continue;

                if (removeLock && ens.Lock)
                    continue;
                if (removeInTeam && ens.IsInTeam())
                    continue;
                result.Add(ens.IID);
            }
            return result;
        }

        /// <summary>
        /// Walks the id's list from the end and keeps the best unit seen. sortType 0 compares
        /// level, 1 compares the quality number (including the config's ExQuality) and 2 compares
        /// power. A tie goes to the smaller IID: with equal levels, a best of IID 30 against a
        /// candidate of IID 12 gives 30.CompareTo(12)=1, so the candidate wins. With an unknown
        /// sortType every comparison is a tie, so the lowest IID is returned. The result is null
        /// when the id has no entry or every IID fails to resolve.
        /// </summary>
        public static UnitEns GetUnitByClassId(this UnitContainer self, int classId, int sortType = 0)
        {
            UnitEns unit = null;
            if (self.ID2List.ContainsKey(classId))
            {
                var units = self.ID2List[classId];
                for (int i = units.Count - 1; i >= 0; i--)
                {
                    var eTmp = self.GetUnit(units[i]);
                    if (eTmp == null)
                        continue;
                    if (unit == null)
                    {
                        unit = eTmp;
                        continue;
                    }
                    int result = 0;
                    switch (sortType)
                    {
                        case 0:
                            result = eTmp.Level.CompareTo(unit.Level);
                            break;
                        case 1:
                            result = UnitQualityConfigCategory.Instance.GetQualityNo(eTmp.Quality, (int)eTmp.Config().ExQuality).CompareTo(
                                UnitQualityConfigCategory.Instance.GetQualityNo(unit.Quality, (int)unit.Config().ExQuality));
                            break;
                        case 2:
                            result = eTmp.Power.CompareTo(unit.Power);
                            break;
                    }

                    if (result == 0)
                        result = unit.IID.CompareTo(eTmp.IID);

                    if (result > 0)
                    {
                        unit = eTmp;
                    }
                }
            }

            return unit;
        }

        /// <summary>
        /// For each config id of the type, takes the highest-quality owned unit via
        /// GetUnitByClassId with sortType 1. It then drops excluded ids and any unit whose quality
        /// is below the threshold read from the domain record for that unit id. selectDict is not
        /// read here.
        /// </summary>
        public static List<long> GetPartIIDs(this UnitContainer self, UnitType unitType, IEnumerable<int> excludeList,
            Dictionary<int, long> selectDict = null, bool sort = false)
        {
            var result = new List<long>();
            foreach (var unitId in UnitConfigCategory.Instance.GetUnitIdList(unitType))
            {
                var iid = self.GetUnitByClassId(unitId, 1);
                if (iid == null)
                    continue;
                if (excludeList != null && excludeList.Contains(unitId))
                    continue;

                var q = self.Domain.GetRecord(1507, iid.UnitId);
                if (iid.Quality.IsQualitySmaller(q))
                    continue;

                result.Add(iid.IID);
            }

            if (sort)
            {
                // The sort key packs only the quality number into the low 10 bits, so units of
                // equal quality compare as equal.
                result.SortQ((e) =>
                {
                    var unit = self.GetUnit(e);
                    ulong v = 0;
                    SortHelper.SetSortValueBits(ref v, offset: 0, bits: 10, UnitQualityConfigCategory.Instance.GetQualityNo(unit.Quality));
                    
                    return v;
                });
            }

            return result;
        }

        /// <summary>
        /// Creates the id's list on first use and appends the IID. After that it files the entity
        /// in the quality index and calls its Awake. Adding the same entity twice appends its IID
        /// twice and increments HeroCount twice.
        /// </summary>
        private static void OnAdd(UnitContainer self, UnitEns entity)
        {
            if (!self.ID2List.ContainsKey(entity.UnitId))
            {
                self.ID2List[entity.UnitId] = new List<long>();
            }

            self.ID2List[entity.UnitId].Add(entity.IID);
            RefreshQualityList(self, entity, true);
            entity.Awake();
            // One specific unit id is stored as the domain's Castle, and the player's next-exp
            // value is refreshed right after that assignment.
            if (entity.UnitId == 90001)
            {
                self.Domain.Castle = entity;
                self.Domain.Player.RefreshNextExp(-1);
            }

            var uConfig = entity.Config();
            // HeroCount follows the config's IsHero flag, while GetHerosCount scans units and
            // checks IsHero() on each one.
            if (uConfig.IsHero)
                self.HeroCount++;
        }

        /// <summary>
        /// HeroCount is decremented only when the IID was actually found and removed, so the count
        /// stays paired with successful adds. A list that becomes empty is removed from ID2List, so
        /// GetUnitList returns null and GetCount returns 0 for that id.
        /// </summary>
        private static void OnRemove(UnitContainer self, UnitEns entity)
        {
            if (self.ID2List != null && self.ID2List.ContainsKey(entity.UnitId))
            {
                if (self.ID2List[entity.UnitId].Remove(entity.IID))
                {
                    if (self.ID2List[entity.UnitId].Count == 0)
                    {
                        self.ID2List.Remove(entity.UnitId);
                    }

                    var uConfig = entity.Config();
                    if (uConfig.IsHero)
                        self.HeroCount--;
                }
            }

            // The quality index is updated even when the entity was not found in ID2List.
            RefreshQualityList(self, entity, false);
        }

        /// <summary>
        /// Single entry point for index maintenance: add=true runs OnAdd, and false runs OnRemove.
        /// </summary>
        public static void Bind(UnitContainer self, UnitEns entity, Boolean add)
        {
            if (add)
            {
                OnAdd(self, entity);
            }
            else
            {
                OnRemove(self, entity);
            }
        }

        #region 品质排序的单位队列
        /// <summary>
        /// Runs only for incremental refreshes whose data carries the "Q" key. RefreshQualityList
        /// derives the bucket from the entity's current quality, so the IID must leave its old
        /// bucket here, before the new value is applied. Otherwise the lookup would target the new
        /// bucket and the IID would stay in the old one.
        /// </summary>
        public static void BeforeEnsRefresh(UnitEns ens, DData data, bool incremental)
        {
            if (incremental == false)
                return;
            // Entities held by any other container type are ignored.
            if (ens.Container is not UnitContainer c)
                return;
            if (c.Quality2List != null && data.ContainsKey("Q"))
            {
                RefreshQualityList(c, ens, false);
            }
        }

        /// <summary>
        /// Counterpart of BeforeEnsRefresh: once the new quality is applied, the IID is filed under
        /// its new bucket.
        /// </summary>
        public static void AfterEnsRefresh(UnitEns ens, DData data, bool incremental)
        {
            if (incremental == false)
                return;
            if (ens.Container is not UnitContainer c)
                return;
            if (c.Quality2List != null && data.ContainsKey("Q"))
            {
                RefreshQualityList(c, ens, true);
            }
        }

        /// <summary>
        /// Does nothing while Quality2List is null, so the quality index exists only when something
        /// has assigned it. A unit quality of 0 or less falls back to the config's Quality, and to
        /// 1 when the config is null. For example, Quality 0 with no config files the IID under
        /// bucket 1.
        /// </summary>
        public static void RefreshQualityList(UnitContainer self, UnitEns entity, bool isAdd)
        {
            if (self.Quality2List == null)
                return;
            
            int quality = entity.Quality > 0 ? entity.Quality : (int)(entity.Config()?.Quality ?? 1);
            
            if (isAdd)
            {
                // When the entity's quality has no bucket, a new empty list is assigned for every
                // non-negative value in CollectionUtil's Qualities before the IID is appended.
                if (!self.Quality2List.ContainsKey(quality))
                {
                    var qualities = SingleComponent<CollectionUtil>.Instance.Qualities;
                    foreach (var q in qualities)
                    {
                        if (q < 0)
                            continue;
                        
                        self.Quality2List[q] = new List<long>();
                    }
                }
                
                self.Quality2List[quality].Add(entity.IID);
            }
            else
            {
                if (self.Quality2List != null && self.Quality2List.ContainsKey(quality))
                {
                    self.Quality2List[quality].Remove(entity.IID);
                }
            }
        }

        /// <summary>
        /// Returns the live bucket, or null when the index is absent or has no such quality.
        /// </summary>
        public static List<long> GetQualityList(this UnitContainer self, int quality)
        {
            if (self.Quality2List != null && self.Quality2List.ContainsKey(quality))
                return self.Quality2List[quality];
            return null;
        }

        /// <summary>
        /// 0 covers both a missing index and a missing bucket.
        /// </summary>
        public static int GetQualityNum(this UnitContainer self, int quality)
        {
            return self.GetQualityList(quality)?.Count ?? 0;
        }
        
        /// <summary>
        /// Counts by scanning all units each call rather than reading HeroCount.
        /// </summary>
        public static int GetHerosCount(this UnitContainer self)
        {
            int num = 0;
            foreach (UnitEns unit in self.Values)
            {
                if (unit.IsHero())
                    num++;
            }

            return num;
        }
        
        /// <summary>
        /// Counts heroes at level lv or above, so lv 1 or less counts every hero whose level is at
        /// least 1.
        /// </summary>
        public static int GetHerosCountByLevel(this UnitContainer self, int lv)
        {
            int num = 0;
            foreach (UnitEns unit in self.Values)
            {
                if (unit.IsHero() && unit.Level >= lv)
                    num++;
            }

            return num;
        }

        /// <summary>
        /// A missing unit reads as Link 0, so the result is false.
        /// </summary>
        public static bool CheckUnitInLink(this UnitContainer self, long unitIID)
        {
            return (self.GetUnit(unitIID)?.Link ?? 0) > 0;
        }
        
        /// <summary>
        /// True when the unit has a positive Linked value or a positive Link value.
        /// </summary>
        public static bool CheckUnitLink(this UnitContainer self, long unitIID)
        {
            return (self.GetUnit(unitIID)?.Linked ?? 0) > 0 || self.CheckUnitInLink(unitIID);
        }
        
        /// <summary>
        /// Checks whether the team holds either the unit's Link or its Linked value. An unknown IID
        /// gives false.
        /// </summary>
        public static bool CheckTeamLinkUnit(this UnitContainer self, TeamData teamData, long unitIID)
        {
            var unit = self.GetUnit(unitIID);
            if (unit == null)
                return false;
            return teamData.HasUnit(unit.Link) || teamData.HasUnit(unit.Linked);
        }
        
        public static bool CheckTeamLinkUnit(this UnitContainer self, TeamEns teamEns, long unitIID)
        {
            var unit = self.GetUnit(unitIID);
            if (unit == null)
                return false;
            return teamEns.HasUnit(unit.Link) || teamEns.HasUnit(unit.Linked);
        }
        #endregion

        private static void DoAwake(this UnitContainer self)
        {
        }
        
        /// <summary>
        /// Candidates are units above level 1, whose Type is not 3 and whose quality is not below
        /// Orange. One hero is kept per UnitId: a higher level replaces the stored one, and an
        /// equal level replaces it unless the stored quality is greater. The survivors are sorted
        /// by ResonateScoreSort and the first num are returned. num is first clamped to the total
        /// hero count.
        /// </summary>
        public static (int heroLevel, List<long> heroIids) GetMaxLevelHeroes(this UnitContainer self, int num)
        {
            var result = new List<long>();
            int heroCnt = self.GetHerosCount();
            if (heroCnt < num)
                num = heroCnt;

            var datas = new Dictionary<int, UnitEns>();
            var units = new List<UnitEns>();
            foreach (UnitEns unit in self.Values)
            {
                if (unit.Level > 1
                    && unit.Type != 3
                    && !unit.Quality.IsQualitySmaller(Quality.Orange)
                    )
                {
                    // On equal level and equal quality this test fails, so the later unit replaces
                    // the stored one.
                    if (datas.ContainsKey(unit.UnitId) && (datas[unit.UnitId].Level > unit.Level
                        || (datas[unit.UnitId].Level == unit.Level && datas[unit.UnitId].Quality > unit.Quality)))
                    {
                        continue;
                    }

                    if (unit.IsHero())
                    {
                        if (datas.ContainsKey(unit.UnitId))
                        {
                            units.Remove(datas[unit.UnitId]);
                        }
                        units.Add(unit);
                        datas[unit.UnitId] = unit;
                    }
                }
            }

            units.SortQ(CompareUtil.ResonateScoreSort);
            var range = Math.Min(num, units.Count);
            for (int i = 0; i < range; i++)
            {
                result.Add(units[i].IID);
            }
            
            // The level reported is that of the last hero taken, and only when at least 7 were
            // taken. For example, num=10 with 5 qualifying heroes gives range 5 and level 0.
            return (range >= 7 ? units[range - 1].Level : 0, result);
        }

        /// <summary>
        /// Collects every hero's level and sorts with a 20-bit level key and SortQ's true flag. It
        /// then returns the truncated mean of the first num values. Levels 10, 9, 9 with num 3 give
        /// 28/3 = 9.
        /// </summary>
        public static int GetEqualLevel(this UnitContainer self, int num)
        {
            int heroCnt = self.GetHerosCount();
            // The level list has exactly one entry per hero, so clamping num to the hero count
            // keeps the indexing loop in range. A num of zero or below returns 0.
            if (heroCnt < num)
                num = heroCnt;

            var units = new List<int>();
            foreach (UnitEns unit in self.Values)
            {
                if (unit.IsHero())
                    units.Add(unit.Level);
            }

            units.SortQ((e) =>
            {
                ulong v = 0;
                SortHelper.SetSortValueBits(ref v, offset: 0, bits: 20, e);

                return v;
            }, true);

            int lvSum = 0;
            for (int i = 0; i < num; i++)
            {
                lvSum += units[i];
            }

            return num > 0 ? lvSum / num : 0;
        }

        /// <summary>
        /// Sorts hero qualities by quality number and averages their positions in HeroQualities. It
        /// then returns the HeroQualities entry at that averaged position. Positions 4, 3, 3 give
        /// 10/3 = 3, so HeroQualities[3] is returned. With num 0 the sum stays 0 and
        /// HeroQualities[0] is returned.
        /// </summary>
        public static int GetEqualQuality(this UnitContainer self, int num)
        {
            int heroCnt = self.GetHerosCount();
            if (heroCnt < num)
                num = heroCnt;

            var units = new List<int>();
            foreach (UnitEns unit in self.Values)
            {
                if (unit.IsHero())
                    units.Add(unit.Quality);
            }

            units.SortQ((quality) =>
            {
                ulong v = 0;
                SortHelper.SetSortValueBits(ref v, offset: 0, bits: 10, SingleComponent<CollectionUtil>.Instance.GetQualityNo(quality));

                return v;
            }, true);

            int qualitySum = 0;
            for (int i = 0; i < num; i++)
            {
                // IndexOf yields -1 for a quality not in HeroQualities, which pulls the sum down.
                // The clamp below keeps the result from going negative.
                qualitySum += SingleComponent<CollectionUtil>.Instance.HeroQualities.IndexOf(units[i]);
            }

            if (num > 0)
                qualitySum = qualitySum / num;
            // Clamps the averaged index into range.
            if (qualitySum < 0)
                qualitySum = 0;
            if (qualitySum >= SingleComponent<CollectionUtil>.Instance.HeroQualities.Count)
                qualitySum = SingleComponent<CollectionUtil>.Instance.HeroQualities.Count - 1;

            return SingleComponent<CollectionUtil>.Instance.HeroQualities[qualitySum];
        }

        /// <summary>
        /// Same top-num truncated average as GetEqualLevel, taken over each hero's Awaken value.
        /// </summary>
        public static int GetEqualAwakenLevel(this UnitContainer self, int num)
        {
            int heroCnt = self.GetHerosCount();
            if (heroCnt < num)
                num = heroCnt;

            var units = new List<int>();
            foreach (UnitEns unit in self.Values)
            {
                if (unit.IsHero())
                    units.Add(unit.Awaken);
            }

            units.SortQ((e) =>
            {
                ulong v = 0;
                SortHelper.SetSortValueBits(ref v, offset: 0, bits: 20, e);

                return v;
            }, true);

            int lvSum = 0;
            for (int i = 0; i < num; i++)
            {
                lvSum += units[i];
            }

            return num > 0 ? lvSum / num : 0;
        }
        
        /// <summary>
        /// Only units whose config type is Army, Turret or Armor are grouped by UnitId. The default
        /// Flag accepts all three types, and any other type keeps just that one. Each group
        /// contributes the unit placed first by the quality-number sort with the true flag. The
        /// picks are then ordered by SortUnitId.
        /// </summary>
        public static List<UnitEns> GetOptimalParts(this UnitContainer self, UnitType unitType = UnitType.Flag)
        {
            var parts = new List<UnitEns>();
            var datas = new Dictionary<int, List<UnitEns>>();

            UnitEns ens;
            if (self.Values != null && self.Count > 0)
                foreach (var e in self.Values)
                {
                    ens = e as UnitEns;
                    var t = UnitConfigCategory.Instance.GetUnitType(ens.UnitId);
                    if (t != UnitType.Army && t != UnitType.Turret && t != UnitType.Armor)
                        continue;

                    if ((unitType == UnitType.Flag || t == unitType))
                    {
                        if (!datas.ContainsKey(ens.UnitId))
                            datas.Add(ens.UnitId, new List<UnitEns>());

                        datas[ens.UnitId].Add(ens);
                    }
                }

            foreach (var lists in datas.Values)
            {
                lists.SortQ((e) =>
                {
                    ulong v = 0;
                    SortHelper.SetSortValueBits(ref v, offset: 0, bits: 10, SingleComponent<CollectionUtil>.Instance.GetQualityNo(e.Quality));
                    return v;
                }, true);
                
                parts.Add(lists[0]);
            }

            parts.SortQ(CompareUtil.SortUnitId, true);
            return parts;
        }

        /// <summary>
        /// Returns the first resolvable unit in the id's list with exactly this quality, so the
        /// ID2List order decides among duplicates. Returns null when none matches.
        /// </summary>
        public static UnitEns GetPart(this UnitContainer self, int unitId, int quality)
        {
            List<long> units = self.GetUnitList(unitId);
            if (units != null && units.Count > 0)
            {
                foreach (var t in units)
                {
                    var unit = self.GetUnit(t);
                    if (unit == null)
                        continue;

                    if (unit.Quality == quality)
                        return unit;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Returns null when no unit of this id has reached max quality. Otherwise it returns the
        /// IIDs of that id's units at exactly the given quality, skipping any that are already at
        /// max quality. The list may be empty.
        /// </summary>
        public static List<long> GetOverflowHeros(this UnitContainer self, int unitId, Quality quality)
        {
            var temp = self.IsOverflow(unitId);
            if (temp == null)   //未溢出的数据，参与合成做保留计算
                return null;
            var ids = new List<long>();
            var units = self.GetUnitList(unitId);
            if (units != null)
                for (var i = 0; i < units.Count; i++)
                {
                    var part = self.GetUnit(units[i]);
                    if (part == null)
                        continue;
                    if(part.IsMaxQuality())   //超过目标品质的保留
                        continue;
                    if (part.Quality == (int)quality)
                        ids.Add(part.IID);
                }

            return ids;
        }

        /// <summary>
        /// Returns the first unit of the id, in ID2List order, that is at max quality, rather than
        /// a bool. Returns null when none is.
        /// </summary>
        public static UnitEns IsOverflow(this UnitContainer self, int unitId)
        {
            var units = self.GetUnitList(unitId);
            if (units != null)
                for (var i = 0; i < units.Count; i++)
                {
                    var part = self.GetUnit(units[i]);
                    if (part == null)
                        continue;
                    if (part.IsMaxQuality())
                        return part;
                }

            return null;
        }

        /// <summary>
        /// Candidates share the config id and quality, and exclude oldIId. The first candidate not
        /// in a team is preferred. Failing that, the first candidate is returned even if it is in a
        /// team, and null is returned when there are none.
        /// </summary>
        public static UnitEns GetAwakenConsumeHero(this UnitContainer self, int unitid, long oldIId, int quality)
        {
            var units = self.GetUnitList(unitid);
            List<UnitEns> templist = new List<UnitEns>() ;
            if (units != null && units.Count > 0)
            {
                foreach (var iid in units)
                {
                    var part = self.GetUnit(iid);
                    if (part == null)
                        continue;

                    if (part.Quality == quality && iid != oldIId)
                    {
                        templist.Add(part);
                    }
                }
            }

            foreach (var v in templist)
            {
                if (v.IsInTeam() == false)
                {
                    return v;
                }
            }

            return templist.Count > 0 ? templist[0] : null;
        }
    }
}
