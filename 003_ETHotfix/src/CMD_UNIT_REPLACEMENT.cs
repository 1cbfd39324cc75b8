/*
 * Rolls a replacement candidate for a hero without swapping it yet. After checking the unit, it
 * charges item 1179, picks a target quality and extra quality, and draws a different hero of the
 * same race. It stores the source guid in profile key p42 and the candidate id in p43, where
 * CMD_UNIT_REPLACEMENT_SELECT confirms or cancels them.
 */
using System.Collections.Generic;
using ETModel;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
    /// <summary>
    /// 英雄置换
    /// </summary>
    public class CMD_UNIT_REPLACEMENT : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return CommandID.CMD_UNIT_REPLACEMENT;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            string guid = args.QueryString("guid");
            UnitEns unit = player.GetUnit(guid);
            if (unit == null)
                return ResponseUtil.CommonError(Lang.Unit_NoFound);
            UnitConfig config = UnitConfigCategory.Instance.Get(unit.UnitId);
            if (config == null) return ResponseUtil.CommonError(Lang.Unit_NoFound);
            // A unit configured at quality 3 must still be at that quality. Demigod and Darkin
            // races and units in a team are also refused, and all of these report Unit_NoFound.
            if (config.Quality == 3 && unit.Quality != config.Quality) return ResponseUtil.CommonError(Lang.Unit_NoFound);
            if (config.UnitRace == UnitRace.Demigod || config.UnitRace == UnitRace.Darkin) return ResponseUtil.CommonError(Lang.Unit_NoFound);
            if (unit.IsInTeam()) return ResponseUtil.CommonError(Lang.Unit_NoFound);
            // The fee is 100 of item 1179 above quality 2, and 20 otherwise.
            int costNum = CollectionUtil.Instance.IsQualityGreater(unit.Quality, 2) ? 100 : 20;
            if (!player.CheckCost(1179, costNum)) return ResponseUtil.CommonError(Lang.NotEnough_Item);
            player.CostItem(1179, costNum, "英雄置换", true);
            Quality targQ;
            ExQuality targEq;
            // Quality 2 targets Purple with no extra quality. Other units target Orange and draw
            // the extra quality from the table for the config's ExQuality: 0 gives None, 1 gives
            // SS and any other value gives SSS.
            if (unit.Quality == 2)
            {
                targQ = Quality.Purple;
                targEq = ExQuality.None;
            }
            else
            {
                int[] repalcementTable;
                if (config.ExQuality == ExQuality.SSS) { repalcementTable = CommonConfig.ReplacementSSS; }
                else if (config.ExQuality == ExQuality.SS) { repalcementTable = CommonConfig.ReplacementSS; }
                else { repalcementTable = CommonConfig.ReplacementS; }
                int exq = RandomX.I.Select(repalcementTable, -1);
                targQ = Quality.Orange;
                if (exq == 0)
                    targEq = ExQuality.None;
                else if (exq == 1)
                    targEq = ExQuality.SS;
                else
                    targEq = ExQuality.SSS;

            }
            List<int> unitList = UnitConfigCategory.Instance.GetUnitIdListByExQuality(player, UnitType.Hero, config.UnitRace, targQ, targEq, true);
            // The source hero's own id is removed, so the draw cannot offer the same hero.
            unitList.Remove(unit.UnitId);
            int index = RandomX.I.Select(unitList, -1);
            // A new roll overwrites any pending p42/p43 pair.
            player.Role.Profile.SetString("p42", guid);
            player.Role.Profile.SetInt("p43", unitList[index]);
            DData result = new DData();
            result.Set("unit", player.Role.Profile.GetInt("p43"));
            return result;
        }
    }
}
