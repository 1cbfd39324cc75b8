/*
 * Removes a unit's link to its partner. It checks that both units exist and that the player has
 * 100 diamonds, then spends them and sets the unit's Link and the partner's Linked to 0.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_UNIT_OTHERWORLD_DISLINK : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return CommandID.CMD_UNIT_OTHERWORLD_DISLINK;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            long iid = args.QueryLong("iid");
            if (!player.ContainsUnit(iid)) return ResponseUtil.CommonError(Lang.Data_Error);
            UnitEns unit = player.GetUnit(iid);
            UnitEns link = player.GetUnit(unit.Link);
            if (link == null) return ResponseUtil.CommonError(Lang.Data_Error);
            // The diamond check runs before anything changes, so a short balance leaves both units
            // linked.
            if (!player.CheckDiamond(100))
                return ResponseUtil.CommonError(Lang.NotEnough_Diamond);
            player.UseDiamond(100, "英雄解除共鸣");
            unit.Link = 0;
            link.Linked = 0;
            return await ResponseUtil.SuccessTask();
        }
    }
}
