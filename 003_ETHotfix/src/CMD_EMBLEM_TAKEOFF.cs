/*
 * Removes an equipped emblem, given by "id", from the unit that holds it and refreshes that unit.
 * It then logs operation 3 with the emblem's three attribute pairs.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_EMBLEM_TAKEOFF : RoleCommand
    {
        public override ushort GetMsgID() => 4231;
        
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var id = args.QueryLong("id");
			
            var emblem = player.Emblems.Get(id);
            if (emblem == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // An emblem that is not equipped counts as already removed and returns success.
            if (!emblem.IsEquip)
            {
                return await ResponseUtil.SuccessTask();
            }

            var unit = player.GetUnit(emblem.Equiper);
            if (unit == null)
            {
                // If the equipping unit no longer exists, the stale Equiper link is cleared before
                // the error is returned.
                emblem.Equiper = 0;
                return ResponseUtil.CommonError("Unit_NoFound");
            }

            // The slot is read before TakeOffEmblem runs; any id that is not in slot 1 is taken as
            // slot 2.
            var slot = unit.EmblemSlot1 == id ? 1 : 2;
            player.TakeOffEmblem(id, emblem.Equiper);
            unit.RefreshEmblem();
            
            var emblemCfg = emblem.GetConfig();
            var beforeAttr = new DData(emblemCfg.Attr1, emblemCfg.AttrValue1, emblemCfg.Attr2, emblemCfg.AttrValue2, emblemCfg.Attr3, emblemCfg.AttrValue3);
            TA.LogEquipEmblem(player, 3, unit.UnitId, unit.Index, slot, emblem.ClassId, emblem.Index, beforeAttr, 0, string.Empty, DData.Empty, "纹章");
            return await ResponseUtil.SuccessTask();
        }
    }
}
