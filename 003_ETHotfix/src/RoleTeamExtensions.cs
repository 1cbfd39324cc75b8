/*
 * Keeps a role team's combined power in step with the units placed in its slots. Refresh rebuilds
 * the TotalPower modifier list. Heroes feed it through modifiers tied to their cached hero power,
 * and other non-castle units feed it through one value per slot, set from the unit power config.
 * RefreshSlotChange and ClearSlot patch those modifiers as units enter or leave slots.
 * ChainUnitPower queues unit ids that FlushDirtyUnit later writes back to unit data and the unit
 * cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Text;
using ETModel;

namespace ETHotfix
{
    public static class RoleTeamExtensions
    {
        public static void Awake(this RoleTeam self, TeamEns teamEns)
        {
            self.Team = teamEns;
            // Init is called before the first Refresh, which reads TotalPower, PartPowers and
            // HeroPowers.
            self.Init();
            Refresh(self);
            self.TotalPower.Domain = teamEns.Domain;
        }

        public static void ChainUnitPower(this RoleTeam self, long unitIID)
        {
            // Duplicate ids are ignored, so each unit is flushed at most once per batch.
            if (!self.DirtyUnits.Contains(unitIID))
            {
                self.DirtyUnits.Add(unitIID);
            }
        }

        public static void FlushDirtyUnit(this RoleTeam roleTeam)
        {
            Role role = roleTeam.Team.Domain;
            try
            {
                foreach (var unitIID in roleTeam.DirtyUnits)
                {
                    // A unit no longer in this team skips the power copy but still has its team
                    // power updated at the end of the loop.
                    if (roleTeam.Team.HasUnit(unitIID))
                    {
                        UnitEns unit = role.GetUnit(unitIID);
                        unit.Power = role.CacheUnits.GetHero(unitIID).Power.Power;
                        role.TrySetMaxHeroPower(unit);
                    }


                    role.CacheUnits.UpdateUnitTeamPower(unitIID);
                }
            }
            catch (Exception e)
            {
                // An exception ends the loop and is only logged; the Clear below still runs, so
                // ids not yet handled are dropped as well.
                Log.Error(e);
            }

            roleTeam.DirtyUnits.Clear();
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        /// <param name="self"></param>
        public static void Refresh(this RoleTeam self)
        {
            self.TotalPower.Clear();

            // Part slots keep their values between rebuilds, so their modifiers are put back into
            // the total here and the values are set again from the team below.
            foreach (PropertyValue partPower in self.PartPowers.Values)
            {
                partPower.Value = 0;
                self.TotalPower.Modifiers.Add(Modifier.IntegerPlus(partPower));
            }

            foreach (var key in self.Team.IID2Slot)
            {
                UnitEns unitEns = self.Team.Domain.GetUnit(key.Key);
                // Only units of type Normal count toward team power; missing units are skipped.
                if (unitEns == null || unitEns.Type != (int) UnitType.Normal)
                {
                    continue;
                }

                AddHeroData(self, key.Value, unitEns);
            }
        }

        public static void Refresh(this RoleTeam self, TeamEns teamEns)
        {
            self.Team = teamEns;
            Refresh(self);
        }

        public static void Print(this RoleTeam self)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine();
            foreach (KeyValuePair<long, PowerData> keyValuePair in self.HeroPowers)
            {
                HeroData hero = self.Team.Domain.CacheUnits.GetHero(keyValuePair.Key);
                (hero.Attr as CharacterAttr).Print(hero.Unit.UnitId, hero.Unit.IID);
                sb.AppendLine($"[{hero.Unit.Config().Name}]战斗力：【{hero.Power.Value}】");
            }

            foreach (KeyValuePair<int, PropertyValue> keyValuePair in self.PartPowers)
            {
                sb.AppendLine($"[{((UnitType) keyValuePair.Key).ToString()}]战斗力：【{keyValuePair.Value.Value.int_value}】");
            }

            sb.AppendLine($"队伍总战斗力：【{self.TotalPower.Power}】");
            // The report is written at error log level.
            Log.Error(sb.ToString());
            sb.Clear();
        }

        public static void RefreshSlotChange(this RoleTeam self, int teamNo, int slot, long unitIID)
        {
            //某个队伍 设置上 角色
            UnitEns unitEns = self.Team.Domain.GetUnit(unitIID);
            if (unitEns.Type != (int) UnitType.Normal)
            {
                return;
            }

            // A change for another team number only updates the unit cache for that team, based on
            // that team's membership; this team's modifiers are left untouched.
            if (self.Team.No != teamNo)
            {
                if (self.Team.Domain.GetTeam(teamNo).HasUnit(unitIID))
                {
                    self.Team.Domain.CacheUnits.UpCacheUnit(unitEns, teamNo, true);
                }
                else
                {
                    self.Team.Domain.CacheUnits.DownCacheUnit(unitEns, teamNo, true);
                }

                return;
            }

            if (self.Team.HasUnit(unitIID))
            {
                // The unit's old hero modifier is removed before AddHeroData adds it again.
                // Passing 0 also zeroes part slot 0 if that slot exists.
                self.ClearSlot(unitIID, 0);
                AddHeroData(self, slot, unitEns, true);
                self.Team.Domain.CacheUnits.UpCacheUnit(unitEns, teamNo, true);
            }
            else
            {
                // The part value at the given slot is zeroed, but its entry and modifier stay in
                // the total, so a later unit in that slot only overwrites the value.
                self.ClearSlot(unitIID, slot);
                self.Team.Domain.CacheUnits.DownCacheUnit(unitEns, teamNo, true);
            }
        }

        private static void AddHeroData(this RoleTeam self, int slot, UnitEns unit, bool isUpdatePower = false)
        {
            // Castles add nothing. Heroes are keyed by IID, and other units by slot.
            if (unit.IsHero())
            {
                UpdateHeroPower(self, unit, isUpdatePower);
            }
            else if (!unit.IsCastle())
            {
                UpdateComponentPower(self, slot, unit);
            }
        }

        private static void UpdateHeroPower(this RoleTeam self, UnitEns unit, bool isUpdatePower = false)
        {
            long iid = unit.IID;
            // An existing entry gets a fresh modifier on the current cached hero power. If the
            // hero is not cached, it falls back to a newly created power value.
            if (self.HeroPowers.TryGetValue(iid, out PowerData modifier))
            {
                modifier.IID = iid;
                modifier.Modifier.Dispose();
                HeroData hero = self.Team.Domain.CacheUnits.GetHero(iid);
                modifier.Modifier = Modifier.IntegerPlus(hero?.Power ?? PowerModifiableValue.Create(true));
            }
            else
            {
                // A new hero is first put into the cache for this team, so GetHero below can
                // return it.
                self.Team.Domain.CacheUnits.UpCacheUnit(unit, self.Team.No, isUpdatePower);
                var hero = self.Team.Domain.CacheUnits.GetHero(iid);
                self.HeroPowers.Add(iid, PowerData.Create(iid, Modifier.IntegerPlus(hero.Power)));
            }

            // Both branches end here because Refresh cleared the modifier list, and every hero
            // entry must be added back to the total.
            self.TotalPower.Modifiers.Add(self.HeroPowers[iid].Modifier);
        }

        private static void UpdateComponentPower(this RoleTeam self, int slot, UnitEns unit)
        {
            int unitPower = UnitPowerConfigCategory.Instance.GetPower(unit.UnitId, unit.Quality);

            // The first unit in a slot creates its value and a modifier. Later units only
            // overwrite the value, which the existing modifier reads. For example, slot 3 first
            // gets 120 with a new modifier; a unit worth 80 then sets it to 80, with no second
            // modifier.
            if (!self.PartPowers.ContainsKey(slot))
            {
                self.PartPowers.Add(slot, PropertyValue.Create((global::Fix64) unitPower, true));
                self.TotalPower.Modifiers.Add(Modifier.IntegerPlus(self.PartPowers[slot]));
            }
            else
            {
                self.PartPowers[slot].Value = unitPower;
            }
        }

        public static void ClearSlot(this RoleTeam self, long unitIID, int slot)
        {
            // The hero's modifier is removed from the total before the entry is disposed and
            // dropped.
            if (self.HeroPowers.TryGetValue(unitIID, out PowerData modifier))
            {
                self.TotalPower.Modifiers.Remove(modifier.Modifier);
                modifier.Dispose();
                self.HeroPowers.Remove(unitIID);
            }

            if (self.PartPowers.ContainsKey(slot))
            {
                self.PartPowers[slot].Value = 0;
            }
        }
    }
}
