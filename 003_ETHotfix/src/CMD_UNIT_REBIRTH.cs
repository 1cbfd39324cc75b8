/*
 * Resets one owned unit through RebirthUnit and returns the accumulated bonus. A non-empty string
 * from RebirthUnit is treated as an error key and returned instead.
 */
using ETModel;
using dr;
using MongoDB.Bson;

namespace ETHotfix
{
    public class CMD_UNIT_REBIRTH : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return CommandID.CMD_UNIT_REBIRTH;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            long iid = args.QueryLong("iid");
            if (!player.ContainsUnit(iid))
                return ResponseUtil.CommonError(Lang.Unit_NoFound);
            // An unknown IID has already returned Unit_NoFound before this call.
            string str = player.RebirthUnit(iid, true, true, true);
            if (!string.IsNullOrEmpty(str))
                return ResponseUtil.CommonError(str);
            DData result = new DData();
            result.Set("bonus", player.Role.ExportBonus());
            return result;
        }
    }
}
