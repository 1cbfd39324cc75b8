/*
 * Raises one unit's quality using materials chosen by the client. The "mat" payload holds numbered
 * groups, and each group has an optional hero list ("{i}list") and an optional item map
 * ("{i}dict"). These are merged into one set of heroes to consume and one summed item bill.
 * Spending starts only after these checks pass: the unit itself, the UpLimit gate, item stock,
 * CanQualityUp and the item 1239 cost. After spending, the code raises link-level records for the
 * unit and its linked unit, advances weekly task 2002, and may unlock further functions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;
using dr;
using MongoDB.Bson;

namespace ETHotfix
{
    public class CMD_UNIT_QUALITY : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return CommandID.CMD_UNIT_QUALITY;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            DData mat = args.QueryData("mat");
            if (mat == null || mat.Count <= 0)
                return ResponseUtil.CommonError(Lang.Data_Error);
            long iid = args.QueryLong("iid");
            if (!player.ContainsUnit(iid))
                return ResponseUtil.CommonError(Lang.Unit_NoFound);
            UnitEns unit = player.GetUnit(iid);
            if (!unit.CanDevelop())
                return ResponseUtil.CommonError(Lang.Data_Error);
            if (unit.IsMaxQuality()) return ResponseUtil.CommonError(Lang.Unit_RiseQuality_MaxLevel);
            UnitQualityConfig config = UnitQualityConfigCategory.Instance.GetConfig(unit.Config().GetUnitForce(),
                unit.Quality);
            // UpLimit holds a level and a count. For example, with UpLimit {4, 3}, having fewer
            // than three heroes at level 4 refuses the upgrade, unless resonance max is unlocked.
            if (!player.IsUnlockResonanceMax() && config.UpLimit.Length == 2 && config.UpLimit[1] > player.UnitContainer.GetHerosCountByLevel(config.UpLimit[0]))
                return ResponseUtil.CommonError(Lang.Data_Error);
            Dictionary<int, int> itemUse = new Dictionary<int, int>();
            List<long> tickHero = new List<long>();
            // For a unit of a dimming race at quality 3, materials in group 1 set RollbackRecord
            // to the race of the material hero or item, and the last one processed wins.
            bool isRecordUnit = CollectionUtil.Instance.IsDimmingRace(unit.Config().UnitRace) && unit.Quality == 3;
            for (int i = 0; i < mat.Count; i++)
            {
                List<long> list = mat.QueryLongList($"{i}list");
                DData data = mat.QueryData($"{i}dict");
                if (list != null)
                {
                    for (int m = 0; m < list.Count; m++)
                    {
                        // A hero listed twice, in any group, rejects the whole request.
                        if (tickHero.Contains(list[m]))
                            return ResponseUtil.CommonError(Lang.Data_Error);
                        tickHero.Add(list[m]);
                        if(i == 1 & isRecordUnit)
                        {
                            var face = player.GetUnit(list[m]);
                            unit.RollbackRecord = (int)face.Config().UnitRace;
                        }
                    }
                }

                if (data != null)
                {
                    foreach (var kv in data)
                    {
                        int itemid = int.Parse(kv.Key);
                        int count = (int)kv.Value;
                        // Negative counts are refused, and the overflow guard rejects bad sums.
                        // For example, with 2,147,483,640 already summed, adding 10 exceeds
                        // int.MaxValue - 10 and is refused.
                        if (count < 0)
                            return ResponseUtil.CommonError(Lang.Data_Error);
                        if (itemUse.ContainsKey(itemid))
                        {
                            if (itemUse[itemid] > int.MaxValue - count)
                                return ResponseUtil.CommonError(Lang.Data_Error);
                            itemUse[itemid] += count;
                        }
                        else
                            itemUse.Add(itemid, count);

                        if (i == 1 & isRecordUnit)
                        {
                            var item = ItemConfigCategory.Instance.Get(itemid);
                            unit.RollbackRecord = (int)item.GetUnitQualityUpItemRace();
                        }
                    }
                }
            }

            // Stock is checked against the merged totals, so an item spread over several groups
            // must be covered in full.
            foreach (var kv in itemUse)
            {
                if (player.GetItemNum(kv.Key) < kv.Value)
                    return ResponseUtil.CommonError(Lang.Unit_QualityUp_UnAvailable);
            }

            // CanQualityUp returns null when the materials fit, and any other DData is sent back
            // to the client as is.
            DData qualityresult = unit.CanQualityUp(mat);
            if (qualityresult != null) return qualityresult;

            int costHeroDust = config.Cost;
            if (costHeroDust > 0)
            {
                if (player.GetItemNum(1239) < costHeroDust)
                {
                    return ResponseUtil.CommonError(Lang.NotEnough_HeroDust);
                }
            }

            // Spending begins only here, after all checks, so a rejected request leaves items and
            // heroes untouched.
            player.CostItem(1239, costHeroDust, "单位升品", true);
            foreach (var kv in itemUse)
                player.CostItem(kv.Key, kv.Value, "单位升品", true);
            for (int i = 0; i < tickHero.Count; i++)
            {
                player.RemoveUnit(tickHero[i], "单位升品");
            }

            player.Role.AddUnitQuality(unit);
            player.Role.TeamUpWhenEmpty();
            // The unit's own record, for its type, rises to the new quality when it is lower.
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

            // Linked holds another unit's IID. When it resolves, that unit's record for its own
            // type, Guard or Charger, is raised to this unit's new quality.
            var unitlink = player.GetUnit(unit.Linked);
            if (unitlink != null)
            {
                UnitType unitType = unitlink.Config().UnitType;
                if( unitType == UnitType.Guard)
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

            player.Role.AddWeeklyTaskProg(2002);
            player.HornHeroGrow(unit, unit.Quality);

            //武魂首次进化到T5，解锁伟大试炼
            if (unit.IsMaxQuality())
            {
                if (unit.Config().UnitRace == UnitRace.Demigod || unit.Config().UnitRace == UnitRace.Darkin)
                {
                    if (!player.IsUnlock(FunctionUnlockIdConst.GreatTrialBattle))
                    {
                        // The GreatTrialBattle unlock is awaited, whereas the Corps unlock below
                        // is started with Coroutine() and not waited on.
                        await player.DoUnlock(FunctionUnlockIdConst.GreatTrialBattle);
                    }
                }
            }

            //英雄进化到传奇解锁兵团
            if(!player.IsUnlock(FunctionUnlockIdConst.Corps) && unit.Quality.IsQualityGreaterOrEqual(5))
            {
                player.DoUnlock(FunctionUnlockIdConst.Corps).Coroutine();
            }

            DData result = new DData();
            result.Set("bonus", player.Role.ExportBonus());
            return result;
        }
    }
}
