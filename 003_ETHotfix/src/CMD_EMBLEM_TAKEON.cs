/*
 * Equips emblem "id" into slot "s" of unit "uid", after checking that the slot is unlocked for the
 * unit's quality and the player's level. Whatever sat in that slot is taken out first. If the new
 * emblem was on another unit, the two emblems swap, and operation 2 is logged for that other unit.
 * The emblem is then placed and its Equiper set. Operation 1 (empty slot) or 2 (replacement) is
 * logged, and task record 1109 gains 1.
 */
using System.Linq;
using ETModel;

namespace ETHotfix
{
	public class CMD_EMBLEM_TAKEON : RoleCommand
    {
        public override ushort GetMsgID() => 4230;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var id = args.QueryLong("id");
            var unitGuid = args.QueryLong("uid");
            var slot = args.QueryInt("s");
			
            var emblem = player.Emblems.Get(id);
            if (emblem == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            var unit = player.GetUnit(unitGuid);
            if (unit == null)
            {
                return ResponseUtil.CommonError("Unit_NoFound");
            }

            if (!UnitEnsExtension.CheckEmblemSlot(unit.Quality, slot, player.Level))
            {
                return ResponseUtil.CommonError("Emblem_Locked");
            }

            var emblemCfg = emblem.GetConfig();
            var beforeAttr = new DData(emblemCfg.Attr1, emblemCfg.AttrValue1, emblemCfg.Attr2, emblemCfg.AttrValue2, emblemCfg.Attr3, emblemCfg.AttrValue3);
            
            // 若有则换下
            var oldId = unit.GetEmblem(slot);
            // When the slot's id matches no emblem, oldEmblem is null and the slot is left as it
            // is at this step.
            var oldEmblem = player.Emblems.Get(oldId);
            if (oldEmblem != null)
            {
                unit.SetEmblem(slot, 0);
                unit.RefreshEmblem();
            }

            DData afterAttr = null;
            // This branch moves the emblem away from a different unit; that unit's slot is
            // rewritten with the old emblem's IID, or 0 if the target slot was empty.
            if (emblem.IsEquip)
            {
                var otherUnit = player.GetUnit(emblem.Equiper);
                if (otherUnit == null)
                {
                    emblem.Equiper = 0;
                    return ResponseUtil.CommonError("Unit_NoFound");
                }
                var otherSlot = otherUnit.EmblemSlot1 == id ? 1 : 2;
                otherUnit.ReplaceEmblem(emblem.IID, oldEmblem?.IID ?? 0);
                otherUnit.RefreshEmblem();
                if (oldEmblem != null)
                {
                    oldEmblem.Equiper = otherUnit.IID;
                }

                var oldCfg = oldEmblem?.GetConfig();
                // With no old emblem, each attribute pair falls back to an empty name and
                // Fix64.Zero.
                afterAttr = new DData(oldCfg?.Attr1 ?? string.Empty, oldCfg?.AttrValue1 ?? Fix64.Zero,  
                    oldCfg?.Attr2 ?? string.Empty, oldCfg?.AttrValue2 ?? Fix64.Zero,  
                        oldCfg?.Attr3 ?? string.Empty, oldCfg?.AttrValue3 ?? Fix64.Zero);
                TA.LogEquipEmblem(player, 2, otherUnit.UnitId, otherUnit.Index, otherSlot, emblem.ClassId, emblem.Index, beforeAttr,
                    oldEmblem?.ClassId ?? 0, oldEmblem?.Index ?? string.Empty, afterAttr, "纹章");
            }
            else if (oldEmblem != null)
            {
                // Without a swap, the displaced emblem simply becomes unequipped.
                oldEmblem.Equiper = 0;
            }

            unit.SetEmblem(slot, emblem.IID);
            unit.RefreshEmblem();
            emblem.Equiper = unit.IID;
            // practice is true when the slot held an emblem; it selects operation 2 and logs the
            // old emblem as the one replaced.
            var practice = oldEmblem != null;
            var opt = practice ? 2 : 1;
            TA.LogEquipEmblem(player, opt, unit.UnitId, unit.Index, slot + 1, practice ? oldEmblem.ClassId : 0, practice ? oldEmblem.Index : string.Empty, afterAttr ?? new DData(), emblem.ClassId, emblem.Index, beforeAttr, "纹章");
            player.Role.AddTaskRecord(1109, 1);
            return await ResponseUtil.SuccessTask();
        }
    }
}
