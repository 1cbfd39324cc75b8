/*
 * Raises the quality of up to 15 units in one request. args maps each target unit id, as a string
 * key, to a DData of material entries. A first pass validates each target and sums the hero dust
 * cost. A second pass totals item use and checks the material unit ids. Items and dust are spent
 * only after all stock checks pass. A last pass removes the material units, raises each target,
 * updates the link-level records of the target and its linked partner, and adds weekly task
 * progress. The response carries the exported bonus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;
using dr;
using MongoDB.Bson;

namespace ETHotfix
{
    public class CMD_UNIT_QUICK_QUALITY : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return CommandID.CMD_UNIT_QUICK_QUALITY;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            DData result = new DData();
            // Rejects a null or empty request and allows at most 15 targets per batch.
            if (args == null || args.Count <= 0 || args.Count > 15)
                return ResponseUtil.CommonError(Lang.Data_Error);
            // check holds every target id. It rejects a target listed twice, and later it stops a
            // target from also being listed as material.
            Dictionary<long, bool> check = new Dictionary<long, bool>();
            // itemUse totals each item id's count across all targets, so stock is checked once per
            // item and not once per target.
            Dictionary<int, int> itemUse = new Dictionary<int, int>();
            int costHeroDust = 0;
            foreach (var kv in args)
            {
                long iid = long.Parse(kv.Key);
                if (check.ContainsKey(iid)) return ResponseUtil.CommonError(Lang.Data_Error);
                check[iid] = true;
                if (!player.ContainsUnit(iid))
                    return ResponseUtil.CommonError(Lang.Unit_NoFound);
                UnitEns unit = player.GetUnit(iid);
                if (!unit.CanDevelop())
                    return ResponseUtil.CommonError(Lang.Data_Error);
                if (unit.IsMaxQuality()) return ResponseUtil.CommonError(Lang.Unit_RiseQuality_MaxLevel);
                UnitQualityConfig config = UnitQualityConfigCategory.Instance.GetConfig(unit.Config().GetUnitForce(),
                    unit.Quality);
                // For a two-element UpLimit, index 0 is passed to GetHerosCountByLevel and index 1
                // is the least count it must return. For example, {60, 3} fails when the player
                // has only 2 such heroes.
                if (config.UpLimit.Length == 2 && config.UpLimit[1] > player.UnitContainer.GetHerosCountByLevel(config.UpLimit[0]))
                    return ResponseUtil.CommonError(Lang.Data_Error);
                // CanQualityUp returns null when this target's materials are acceptable. Otherwise
                // it returns an error response, which is sent back unchanged.
                DData qualityresult = unit.CanQualityUp(kv.Value as DData);
                if (qualityresult != null) return qualityresult;
                costHeroDust += config.Cost;
            }

            HashSet<long> allMat = new HashSet<long>();
            foreach (var kv in args)
            {
                DData matCheck = kv.Value as DData;
                // Material entry i is read from the keys "{i}list" (unit ids) and "{i}dict" (item
                // id to count), for i from 0 to Count - 1. A DData with Count 2 is read as
                // "0list", "0dict", "1list" and "1dict".
                for (int i = 0; i < matCheck.Count; i++)
                {
                    List<long> list = matCheck.QueryLongList($"{i}list");
                    DData data = matCheck.QueryData($"{i}dict");
                    if (data != null)
                    {
                        foreach (var item in data)
                        {
                            int itemid = int.Parse(item.Key);
                            int count = (int)item.Value;
                            // Negative counts are refused so they cannot lower a running total.
                            if (count < 0)
                                return ResponseUtil.CommonError(Lang.Data_Error);
                            if (itemUse.ContainsKey(itemid))
                            {
                                // The test compares against int.MaxValue - count so that the test
                                // itself cannot overflow. With a total of int.MaxValue - 5 and a
                                // count of 10, the request is rejected before the add.
                                if (itemUse[itemid] > int.MaxValue - count)
                                    return ResponseUtil.CommonError(Lang.Data_Error);
                                itemUse[itemid] += count;
                            }
                            else
                                itemUse.Add(itemid, count);
                        }
                    }
                    if (list == null) continue;
                    foreach (long hid in list)
                    {
                        // allMat covers every target, so one material unit cannot be consumed
                        // twice, even by two different targets. A unit that is itself a target is
                        // refused as material.
                        if (!allMat.Add(hid) || check.ContainsKey(hid))
                            return ResponseUtil.CommonError(Lang.Data_Error);
                    }
                }
            }

            // Every check finishes before anything is spent, so a rejected request leaves the
            // player's items untouched.
            foreach (var kv in itemUse)
            {
                if (player.GetItemNum(kv.Key) < kv.Value)
                    return ResponseUtil.CommonError(Lang.Unit_QualityUp_UnAvailable);
            }
            if (player.GetItemNum(ItemConfig.HeroDust) < costHeroDust)
                return ResponseUtil.CommonError(Lang.NotEnough_HeroDust);

            // Spending starts here, after all the checks above have passed.
            player.CostItem(ItemConfig.HeroDust, costHeroDust, "单位一键升品", true);
            foreach (var kv in itemUse)
                player.CostItem(kv.Key, kv.Value, "单位一键升品", true);
            foreach (var kv in args)
            {
                long iid = long.Parse(kv.Key);
                DData mat = kv.Value as DData;
                // tickHero collects this target's material units from every list entry before any
                // of them is removed.
                List<long> tickHero = new List<long>();
                for (int i = 0; i < mat.Count; i++)
                {
                    List<long> list = mat.QueryLongList($"{i}list");
                    if (list != null)
                    {
                        for (int m = 0; m < list.Count; m++)
                        {
                            if (tickHero.Contains(list[m]))
                                return ResponseUtil.CommonError(Lang.Data_Error);
                            tickHero.Add(list[m]);
                        }
                    }
                }

                for (int i = 0; i < tickHero.Count; i++)
                {
                    player.RemoveUnit(tickHero[i], "单位一键升品");
                }

                // The target is fetched after its materials are removed, then raised once through
                // AddUnitQuality.
                UnitEns unit = player.GetUnit(iid);
                player.Role.AddUnitQuality(unit);

                // Guard and Charger units each use their own record type, keyed by UnitId. The
                // record only ever rises: it is written when the stored quality is below the new
                // one, and then the resonance level limit is refreshed.
                if (unit.Config().UnitType == UnitType.Guard)
                {
                    if (player.GetRecord(RecordType.LinkerLinkLevel, unit.UnitId).IsQualitySmaller(unit.Quality))
                    {
                        player.SetRecord(RecordType.LinkerLinkLevel, unit.UnitId, unit.Quality);
                        player.Role.ResonanceInfo.RefreshLevelLimit();
                    }
                }
                else if (unit.Config().UnitType == UnitType.Charger)
                {
                    if (player.GetRecord(RecordType.RevivalLinkLevel, unit.UnitId).IsQualitySmaller(unit.Quality))
                    {
                        player.SetRecord(RecordType.RevivalLinkLevel, unit.UnitId, unit.Quality);
                        player.Role.ResonanceInfo.RefreshLevelLimit();
                    }
                }

                // The unit named by this target's Linked field gets its own record, chosen by its
                // own type and UnitId, raised to this target's new quality. When GetUnit finds no
                // such unit, this step is skipped.
                var unitlink = player.GetUnit(unit.Linked);
               
                if (unitlink != null)
                {
                    UnitType unitType = unitlink.Config().UnitType;
                    if(unitType == UnitType.Guard)
                    {
                        if (player.GetRecord(RecordType.LinkerLinkLevel, unitlink.UnitId).IsQualitySmaller(unit.Quality))
                        {
                            player.SetRecord(RecordType.LinkerLinkLevel, unitlink.UnitId, unit.Quality);
                            player.Role.ResonanceInfo.RefreshLevelLimit();
                        }
                    }
                    else if (unitType == UnitType.Charger)
                    {
                        if (player.GetRecord(RecordType.RevivalLinkLevel, unitlink.UnitId).IsQualitySmaller(unit.Quality))
                        {
                            player.SetRecord(RecordType.RevivalLinkLevel, unitlink.UnitId, unit.Quality);
                            player.Role.ResonanceInfo.RefreshLevelLimit();
                        }
                    }
                }

                // Weekly task progress is added once for each raised target.
                player.Role.AddWeeklyTaskProg(2002);
            }

            // Runs once, after the material units of every target have been removed.
            player.Role.TeamUpWhenEmpty();
            result.Set("bonus", player.Role.ExportBonus());
            return result;
        }
    }
}
