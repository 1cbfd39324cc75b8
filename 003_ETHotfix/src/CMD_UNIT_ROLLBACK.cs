/*
 * Rolls a developed unit back to a lower quality. CheckUnit validates the unit and uses its
 * quality to decide whether awaken or holy data is undone. It also reads the cost item and amount
 * from UnitRollbackConfig, by unit config id and current quality. ProcessCommand then either uses
 * a one-time free rollback for certain quality bands or charges that cost. After that it rebirths
 * the unit, undoes holy items and awaken as chosen, clears the holy slots that hold the unit,
 * rolls its quality back, and refreshes resonance when the unit takes part in it.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class CMD_UNIT_ROLLBACK : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return CommandID.CMD_UNIT_ROLLBACK;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            long iid = args.QueryLong("iid");
            // Zero is refused before any lookup.
            if (iid == 0) return ResponseUtil.CommonError(Lang.Data_Error);
            string str = CheckUnit(player, iid, out int costItem, out int cost, out bool rollbackHoly,
                out bool rollbackAwaken);
            if (!string.IsNullOrEmpty(str))
                return ResponseUtil.CommonError(str);
            UnitEns unit = player.GetUnit(iid);
            // Records 24 and 27 each grant one free rollback, one for quality Red2 through Red4
            // and one for Gold through Gold4. After a record is set, later rollbacks in that band
            // go to the else branch and pay the cost.
            if(!player.HasRecord(24) && unit.Quality.IsQualityGreaterOrEqual(Quality.Red2) && unit.Quality.IsQualitySmallerOrEqual(Quality.Red4))
            {
                player.SetRecord(24, true);
            }
            else if (!player.HasRecord(27) && unit.Quality.IsQualityGreaterOrEqual(Quality.Gold) && unit.Quality.IsQualitySmallerOrEqual(Quality.Gold4))
            {
                player.SetRecord(27, true);
            }
            else
            {
                if (!player.Role.CheckCost(costItem, cost))
                    return ResponseUtil.CommonError(Lang.NotEnough_Item);
                player.CostItem(costItem, cost, "单位回退");
            }
            player.RebirthUnit(iid, false, true, true);
            if (rollbackHoly)
                player.RollbackHolyItem(unit.UnitId, "单位回退");
            // Every holy slot that holds this unit's UnitId is set to 0, so no slot still refers
            // to it.
            if(player.ResonanceInfo?.CheckHolyItem(unit.UnitId) == true)
            {
                int count = player.ResonanceInfo.GetHolySlotCount();
                for (int i = 0; i < count; i++)
                {
                    if(player.ResonanceInfo.GetHolyItem(i) == unit.UnitId)
                    {
                        player.ResonanceInfo.SetHolyItemSlot(i, 0);
                    }
                }
            }
            if (rollbackAwaken)
                player.RollbackAwaken(iid);
            player.RollbackUnitQuality(iid, false);
            player.Role.TeamUpWhenEmpty();

            //判断是否是英雄共鸣中的英雄，如果是需要刷新共鸣等级
            if (player.ResonanceInfo?.CheckResonanceUnit(iid) == true)
            {
                player.Role.RefreshResonateLevel(true);
            }

            DData result = new DData();
            result.Set("bonus", player.Role.ExportBonus());
            return result;
        }

        private string CheckUnit(Player player, long iid, out int costItem, out int cost, out bool rollbackHoly,
            out bool rollbackAwaken)
        {
            // All outputs are assigned first because C# requires an out parameter to be set on
            // every return path, including the error returns below.
            cost = 0;
            costItem = 0;
            rollbackHoly = false;
            rollbackAwaken = false;
            if (!player.ContainsUnit(iid))
                return Lang.Unit_NoFound;
            UnitEns unit = player.GetUnit(iid);
            if (unit == null)
                return Lang.Data_Error;
            if (!unit.CanDevelop())
                return Lang.Data_Error;
            // Units below quality 41 are refused.
            if (!unit.Quality.IsQualityGreaterOrEqual(41))
                return Lang.Data_Error;
            UnitConfig unitConfig = unit.Config();
            int oldHoly = unit.Quality;
            // Quality at or above 5 selects an awaken rollback. Otherwise, quality at or above 41
            // selects a holy rollback.
            if (unit.Quality.IsQualityGreaterOrEqual(5))
            {
                CollectionUtil.Instance.GetLastHeroQuality(5);
                rollbackAwaken = true;
            }
            else if (unit.Quality.IsQualityGreaterOrEqual(41))
            {
                CollectionUtil.Instance.GetLastHeroQuality(41);
                rollbackHoly = true;
            }
            else
            {
                return Lang.Data_Error;
            }

            // When other units share this UnitId, holy items are rolled back only if none of those
            // units has a quality equal to or above this one. For example, for two copies at the
            // same quality, rolling back one of them keeps the holy items.
            if (rollbackHoly)
            {
                List<long> holyUnits = player.GetUnitList(unit.UnitId);
                if (holyUnits.Count <= 1)
                {
                    rollbackHoly = true;
                }
                else
                {
                    bool noQuality = false;
                    for (int i = 0; i < holyUnits.Count; i++)
                    {
                        long item = holyUnits[i];
                        if (item != iid)
                        {
                            var unitE = player.GetUnit(item);
                            if (unit.Quality.IsQualitySmallerOrEqual(unitE.Quality))
                            {
                                noQuality = true;
                                break;
                            }
                        }
                    }

                    rollbackHoly = !noQuality;
                }
            }

            // oldHoly is the quality taken before any change. It selects the config row that gives
            // the cost item and the RollbackCost amount.
            var rollback = UnitRollbackConfigCategory.Instance.GetConfig(unitConfig.Id, oldHoly);
            costItem = rollback.CostItem;
            cost += rollback.RollbackCost;

            return null;
        }
    }
}
