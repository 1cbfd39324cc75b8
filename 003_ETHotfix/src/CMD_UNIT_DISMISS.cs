/*
 * Handles request 2026, which dismisses a list of units in exchange for currency. A first pass
 * validates every listed unit and sums its payouts from UnitDismissConfig, keyed by quality. It
 * rejects the whole request before any change at the first missing, abnormal or unconfigured unit.
 * A second check stops the player from dismissing the last of their usable guards. Only then are
 * the units removed and logged, the summed rewards granted, and the exported bonus returned.
 */
using System.Collections.Generic;
using ETModel;
using Model;

namespace ETHotfix

{
    /// <summary>
    /// 遣散
    /// </summary>
    public class CMD_UNIT_DISMISS : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 2026;
        }

        //请求处理消息抽象方法
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            List<long> dismissList = args.QueryLongList("List");
            if (dismissList == null || dismissList.Count == 0)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            int coin = 0;
            int dust = 0;
            int unitExp = 0;
            
            //遣散将检查存在有效性并累计各项货币
            int dismissGuardCount = 0;
            for (int i = 0; i < dismissList.Count; i++)
            {
                long iid = dismissList[i];
                // Repeated ids are counted once: for [5, 7, 5], index 2 finds 5 first at index 0
                // and is skipped, so rewards are not doubled.
                if (dismissList.IndexOf(iid) != i)
                {
                    continue;
                }
                if (!player.ContainsUnit(iid))
                {
                    return ResponseUtil.CommonError("Unit_NoFound");
                }

                UnitEns unit = player.GetUnit(iid);
                if (unit!=null)
                {
                    if (!unit.IsNormal())
                        return ResponseUtil.CommonError("Data_Error");
                    // The config key is the unit's quality plus 2, so quality 3 reads entry 5.
                    UnitDismissConfig config = UnitDismissConfigCategory.Instance.Get(2 + unit.Quality);
                    if (config == null)
                    {
                        return ResponseUtil.CommonError("Data_Error");
                    }
                    
                    coin += config.DismissCoin;
                    dust += config.HeroDust;
                    unitExp += config.UnitExp;
                    if (unit.Config().UnitType == UnitType.Guard)
                    {
                        dismissGuardCount += 1;
                    }
                }
            }

            //判断剩余守卫是否非0
            if (dismissGuardCount > 0)
            {
                // Counts every normal unit the player owns across all guard config ids; if that
                // equals the number of guards being dismissed, none would remain and the request
                // fails with Dismiss_Remain.
                int hasCount = 0;
                List<int> guardUnitIdList = UnitConfigCategory.Instance.GetUnitIdList(UnitType.Guard);
                if (guardUnitIdList != null)
                {
                    for (int i = 0; i < guardUnitIdList.Count; i++)
                    {
                        List<long> uids = player.UnitContainer.GetUnitList(guardUnitIdList[i]);
                        if (uids!=null)
                        {
                            for (int j = 0; j < uids.Count; j++)
                            {
                                UnitEns unit = player.GetUnit(uids[j]);
                                if (unit!=null && unit.IsNormal())
                                {
                                    hasCount += 1;            
                                }
                            }
                           
                        }
                    }
                }
                if (hasCount == dismissGuardCount)
                {
                    return ResponseUtil.CommonError("Dismiss_Remain");
                }
            }
            foreach (var iid in dismissList)
            {
                UnitEns unit =player.GetUnit(iid);
                if (unit!=null)
                {
                    player.RemoveUnit(iid, "单位遣散");
                    // Logging uses the unit object fetched before removal.
                    TA.LogUnitDismiss(player,unit);
                }
            }
            for (int i = 0; i < dismissList.Count; i++)
            {
                long iid = dismissList[i];
                player.RemoveUnit(iid, "单位遣散");
            }
            // Rewards are granted once, using the totals from the first pass; for example, two
            // units with DismissCoin 100 each give 200 under id 1017.
            player.GiveBonus(1017, coin, "单位遣散");
            player.GiveBonus(1239, dust, "单位遣散");
            player.GiveBonus(1012, unitExp, "单位遣散");
            // Runs after removal, so it sees the team without the dismissed units.
            player.Role.TeamUpWhenEmpty();
            DData bonus = new DData();
            bonus.Set("bonus", player.Role.ExportBonus());
            return bonus;
        }
    }
}
