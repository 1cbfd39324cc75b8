/*
 * Confirms or cancels the swap that CMD_UNIT_REPLACEMENT stored in profile keys p42 and p43.
 * Cancelling clears both keys. Confirming removes the stored hero, adds the candidate id at the
 * old level, and then clears the keys.
 */
using ETModel;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
    /// <summary>
    /// 英雄置换
    /// </summary>
    public class CMD_UNIT_REPLACEMENT_SELECT : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return CommandID.CMD_UNIT_REPLACEMENT_SELECT;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            bool exchange = args.QueryBoolean("p1"); //true兑换，false取消置换
            if (!exchange)
            {
                player.Role.Profile.SetString("p42", string.Empty);
                player.Role.Profile.SetInt("p43", 0);
                return new DData();
            }
            string unitGuid = player.Role.Profile.GetString("p42");
            int unitId = player.Role.Profile.GetInt("p43");
            UnitEns unit = player.GetUnit(unitGuid);
            if (unit == null)
                return ResponseUtil.CommonError(Lang.Unit_NoFound);
            int oldLevel = unit.Level;
            UnitConfig unitConfig = UnitConfigCategory.Instance.Get(unitId);
            if (unitConfig == null) return ResponseUtil.CommonError(Lang.Unit_NoFound);
            // The candidate's configured quality must equal the unit's current quality, and the
            // unit must not be in a team; this is checked again at confirmation time.
            if (unit.Quality != unitConfig.Quality) return ResponseUtil.CommonError(Lang.Unit_NoFound);
            if (unit.IsInTeam()) return ResponseUtil.CommonError(Lang.Unit_NoFound);
            // The response is built before removal, so it still carries the old unit id and level.
            DData result = new DData("p1", unit.UnitId, "p2", unitId, "level", oldLevel);
            player.Role.RemoveUnit(RadixHelper.UID(unitGuid), "英雄置换", false);
            player.Role.AddUnit(unitId, 1, "英雄置换", 1, 0, 0, false, oldLevel, 0);
            //共鸣属性刷新
            if (player.IsUnlockResonance())
            {
                player.ResonanceInfo.TryRefreshResonateUnits();
            }
            // Clearing the keys last means a failed check above leaves the pending swap in place.
            player.Role.Profile.SetString("p42", string.Empty);
            player.Role.Profile.SetInt("p43", 0);
            return result;
        }
    }
}
