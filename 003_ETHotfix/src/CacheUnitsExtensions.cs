/*
 * Keeps a per-domain cache of HeroData keyed by unit IID and recomputes team power from it. Heroes
 * enter the cache when placed in a team through UpCacheUnit or RefreshTeam. They leave through
 * DownCacheUnit once no team in the domain still holds them. Power is recomputed for team 1 and
 * the teams in CachedTeams: a cached hero adds its Power, a castle adds nothing, and any other
 * unit adds a value from UnitPowerConfigCategory. Team 31's total is also pushed to the role's PVP
 * power. Every method works on the shared Caches dictionary and Domain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ETModel;

namespace ETHotfix
{
    public static class CacheUnitsExtensions
    {

        /// <summary>
        /// These are the team numbers whose power is kept current alongside team 1. RefreshTeams
        /// walks only these, and IsCachedTeam adds team 1 to them.
        /// </summary>
        public readonly static List<int> CachedTeams = new List<int>()
        {
            38,
            39,
            31
        };

        public static HeroData GetHero(this CacheUnits self, long iid)
        {
            if (self.Caches.TryGetValue(iid, out HeroData hero))
            {
                return hero;
            }
            // Returns null when the IID is not cached; UpdateTeamPower checks for that.
            return default;
        }

        public static List<HeroData> GetHeroes(this CacheUnits self, int classId)
        {
            List<HeroData> heroData = new List<HeroData>();
            foreach (var item in self.Caches)
            {
                // Matches on the unit's config id, so every cached hero of that class is returned.
                // Null entries and null units are passed over by the null-conditional chain.
                if (item.Value?.Unit?.UnitId == classId)
                {
                    heroData.Add(item.Value);
                }
            }
            return heroData;
        }

        public static void RefreshTeams(this CacheUnits self)
        {
            foreach (var teamNo in CachedTeams)
            {
                self.RefreshTeam(teamNo);
            }
        }

        public static void RefreshTeam(this CacheUnits self, int teamNo)
        {
            TeamEns team = self.Domain.GetTeam(teamNo);
            if (team == null)
            {
                return;
            }
            foreach (var slot in team.IID2Slot.Values)
            {
                UnitEns unit = team.GetUnit(slot);
                // Only heroes are cached; other units are priced from config later. No power is
                // recomputed here because isUpdatePower keeps its false default.
                if (unit.IsHero())
                {
                    self.UpCacheUnit(unit, teamNo);
                }
            }
        }

        public static void UpCacheUnit(this CacheUnits self, UnitEns unit, int teamNo, bool isUpdatePower = false)
        {
            // An already cached IID is not rebuilt, so repeated calls leave the cache unchanged. A
            // power update happens only when the caller asks for it and the team is a cached one.
            if (!self.Caches.TryGetValue(unit.IID, out HeroData value))
            {
                self.AddCacheUnit(unit);
            }

            if (isUpdatePower && CacheUnitsExtensions.IsCachedTeam(teamNo))
            {
                self.UpdateTeamPower(teamNo);
            }
        }

        public static void DownCacheUnit(this CacheUnits self, UnitEns unit, int teamNo, bool isUpdate = false)
        {
            self.DownCacheUnit(unit.IID, teamNo, isUpdate);
        }

        public static void DownCacheUnit(this CacheUnits self, long iid, int teamNo, bool isUpdate = false)
        {
            // The cache entry is dropped only when no team in the domain still contains the IID,
            // so a hero in several teams stays cached until it leaves the last one.
            if (self.Caches.ContainsKey(iid))
            {
                bool hasUnit = false;
                foreach (TeamEns team in self.Domain.Teams?.Values)
                {
                    if (team.HasUnit(iid))
                    {
                        hasUnit = true;
                        break;
                    }
                }

                if (!hasUnit)
                {
                    self.RemoveCacheUnit(iid);
                }
            }

            // Any team other than 1 recomputes without being asked, while team 1 needs isUpdate
            // true. In both cases only cached teams are recomputed.
            if (isUpdate || teamNo != 1)
            {
                if (CacheUnitsExtensions.IsCachedTeam(teamNo))
                {
                    self.UpdateTeamPower(teamNo);
                }
            }
        }

        private static void AddCacheUnit(this CacheUnits self, UnitEns unit)
        {
            // The new HeroData is refreshed first and then receives the domain's cultivate groups
            // through UpdateGroupsToHero. Dictionary.Add throws on a duplicate IID, which
            // UpCacheUnit avoids by checking first.
            self.Caches.Add(unit.IID, HeroDataExtensions.Create(unit));
            self.Caches[unit.IID].Refresh();
            self.Domain.CultivateData.UpdateGroupsToHero(self.Caches[unit.IID].Attr);
        }

        private static void RemoveCacheUnit(this CacheUnits self, long iid)
        {
            if (self.Caches.TryGetValue(iid, out HeroData value))
            {
                // The HeroData is disposed before it is removed from the dictionary; an IID that
                // is not cached does nothing.
                value?.Dispose();
                self.Caches.Remove(iid);
            }
        }

        public static void UpdateUnitTeamPower(this CacheUnits self, long unitIID)
        {
            if (self.Caches.ContainsKey(unitIID))
            {
                // Recomputes each listed team that contains the unit, then team 1 under the same
                // check. A unit missing from the cache triggers nothing.
                foreach (var teamNo in CachedTeams)
                {
                    self.TryUpdateTeamPower(teamNo, unitIID);
                }
                self.TryUpdateTeamPower(1, unitIID);
            }
        }

        private static void TryUpdateTeamPower(this CacheUnits self, int teamNo, long unitIID)
        {
            if (self.CheckUnitInTeam(unitIID, teamNo))
            {
                self.UpdateTeamPower(teamNo);
            }
        }

        private static bool CheckUnitInTeam(this CacheUnits self, long iid, int teamNo)
        {
            var team = self.Domain.GetTeam(teamNo);
            if (team == null)
            {
                return false;
            }

            return team.HasUnit(iid);
        }

        /// <summary>
        /// 玩家修改队伍成员或英雄属性后需要调用该方法重新计算战力
        /// </summary>
        private static void UpdateTeamPower(this CacheUnits self, int teamNo)
        {
            var team = self.Domain.GetTeam(teamNo);
            var teamSlots = team.IID2Slot.Keys;
            // Sums power over every IID in the team. For example, two cached heroes at 1200 and
            // 800, a non-hero unit configured at 300 and a castle give a team power of 2300.
            long power = 0;
            var teamInfo = self.Domain.Team.Team;
            foreach (var id in teamSlots)
            {
                var unit = self.Domain.GetUnit(id);
                if (unit.IsHero())
                {
                    var hero = self.GetHero(id);
                    if (hero != null)
                    {
                        // The hero's cached power is written back to the unit only when it
                        // differs, which keeps UnitEns.Power in step with the cache.
                        int unitPower = hero.Power.Value.int_value;
                        if (unit.Power != unitPower)
                        {
                            unit.Power = unitPower;
                        }
                        power += unitPower;
                    }
                    // A hero missing from the cache adds nothing; it does not fall back to a
                    // config value.
                    continue;
                }
                else if (unit.IsCastle())
                {
                    continue;
                }
                else
                {
                    power += UnitPowerConfigCategory.Instance.GetPower(unit.UnitId, unit.Quality);
                }
            }
            team.Power = (long)power;
            // Team 31 also updates the role's PVP power with the same total.
            if (teamNo == 31)
            {
                RoleExtension.UpdatePvpPower(self.Domain, power);
            }
        }

        public static bool IsCachedTeam(int teamNo)
        {
            // Team 1 counts as cached without being in CachedTeams. That is why RefreshTeams skips
            // it but power updates still cover it.
            return teamNo == 1 || CachedTeams.Contains(teamNo);
        }

        public static void Print(this CacheUnits self)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var item in self.Caches)
            {
                var attr = item.Value;
                sb.AppendLine($"---{attr.Unit.UnitId}---");
                // For each cached hero, writes the unit id and then the integer value of each
                // power modifier's context, and logs the whole text as one error-level entry.
                foreach (var v in attr.Power.Modifiers)
                {
                    sb.AppendLine($"{(v as IntegerModifier<IReadOnlyValue>).Context.Value.int_value}");
                }
            }

            Log.Error(sb.ToString());
        }
    }
}
