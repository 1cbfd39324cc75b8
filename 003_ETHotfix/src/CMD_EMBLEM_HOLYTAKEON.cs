/*
 * Equips and unequips emblems on units. Take-on puts emblem id into slot s of unit uid. When the
 * emblem has no free amount, it is pulled from unit eid, which gets whatever the slot held, so the
 * two units swap. Each Equipers list is kept in step with the slot contents, and every change is
 * logged. Take-off removes the emblem from a unit, logging unless the used count is zero or less.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public class CMD_EMBLEM_HOLYTAKEON : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 4242;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            // id is the emblem, eid the unit now wearing it, uid the target unit, and s the slot.
            var id = args.QueryLong("id");
            var eid = args.QueryLong("eid");
            var uid = args.QueryLong("uid");

            var slot = args.QueryInt("s");
            var emblem = player.Emblems.Get(id);
            if (emblem == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            var unit = player.GetUnit(uid);
            if (unit == null)
            {
                return ResponseUtil.CommonError("Unit_NoFound");
            }
            // Whether a slot is open depends on the unit's quality and the player's level.
            if (!UnitEnsExtension.CheckEmblemSlot(unit.Quality, slot, player.Level))
            {
                return ResponseUtil.CommonError("Emblem_Locked");
            }
            var cconfig = emblem.GetConfig();
            // Attributes of the new emblem, recorded in the logs.
            var cattrs = new DData(cconfig.Attr1, cconfig.AttrValue1, cconfig.Attr2, cconfig.AttrValue2, cconfig.Attr3, cconfig.AttrValue3);
          
            // Whatever the slot holds now, which may be null.
            var old = player.Emblems.Get(unit.GetEmblem(slot));
            DData eattrs = null;
            //佩戴新的圣痕
            if (emblem.GetAmount()<=0)
            {
                var ocunit = player.Role.GetUnit(eid);
                if (ocunit == null)
                {
                    return ResponseUtil.CommonError("Unit_NoFound");
                }
                int oc = ocunit.GetEmblemSlot(id);
                var old1id = old?.IID ?? 0;
                // Unit eid gets old's id in place of this emblem, or 0 when the slot was empty.
                ocunit.ReplaceEmblem(emblem.IID, old1id);
                ocunit.RefreshEmblem();
                emblem.Equipers.Remove(ocunit.IID);
                // Every in-place change to an Equipers list in these commands is followed by this
                // self-assignment.
                emblem.Equipers = emblem.Equipers;

                if (old1id > 0)
                {
                    // old is now worn by unit eid and no longer by the target unit.
                    old.Equipers ??= new List<long>();
                    old.Equipers.Add(ocunit.IID);
                    old.Equipers.Remove(unit.IID);
                    old.Equipers = old.Equipers;
                }
                var oeconfig1 = old?.GetConfig();
                // Empty strings and zeros stand in when the slot was empty.
                eattrs = new DData(oeconfig1?.Attr1 ?? string.Empty, oeconfig1?.AttrValue1 ?? (Fix64)0, oeconfig1?.Attr2 ?? string.Empty, oeconfig1?.AttrValue2 ?? (Fix64)0, oeconfig1?.Attr3 ?? string.Empty, oeconfig1?.AttrValue3 ?? (Fix64)0);
               
                player.LogEquipEmblem(2, ocunit.UnitId, ocunit.Index, (oc + 1),
                               emblem.ClassId, emblem.Index, cattrs, old?.ClassId ?? 0, old?.Index ?? string.Empty,
                                eattrs, "圣痕");
            }
            else
            {
                // A free copy is used, so old only loses the target unit.
                if (old != null)
                {
                    old.Equipers ??= new List<long>();
                    old.Equipers.Remove(unit.IID);
                    old.Equipers = old.Equipers;
                }
            }
            //取消老的
            unit.SetEmblem(slot, emblem.IID);
            unit.RefreshEmblem();
            emblem.Equipers ??= new List<long>();
            emblem.Equipers.Add(unit.IID);
            emblem.Equipers = emblem.Equipers;

            // Type 2 when a slot emblem was replaced, 1 when the slot was empty. eattrs is still
            // null on the free-copy path, so empty data is logged.
            int trtype = (old != null) ? 2 : 1;
            player.LogEquipEmblem(trtype, unit.UnitId, unit.Index, (slot + 1),
                             old?.ClassId ?? 0, old?.Index ?? string.Empty, eattrs ??= new DData(), emblem.ClassId, emblem.Index, cattrs, "圣痕");

            player.Role.AddTaskRecord(1109, 1);
            return await ResponseUtil.SuccessTask();
        }
    }

    //脱下
    public class CMD_EMBLEM_HOLYTAKEOFF : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 4243;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var id = args.QueryLong("id");
            var uid = args.QueryLong("uid");

            var emblem = player.Emblems.Get(id);
            if (emblem == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            var unit = player.GetUnit(uid);
            // The missing unit is still dropped from Equipers before the error.
            if (unit == null)
            {
                emblem.Equipers?.Remove(uid);
                emblem.Equipers = emblem.Equipers;
                return ResponseUtil.CommonError("Unit_NoFound");
            }
            // With a used count of zero or less, the emblem is taken off without a refresh or a
            // log.
            if (emblem.GetUsed() <= 0)
            {
                player.TakeOffEmblem(id, uid, false);
                return await ResponseUtil.SuccessTask();
            }
            // The slot is read before TakeOffEmblem, and the log shows it one-based.
            int slot = unit.GetEmblemSlot(id);
            player.TakeOffEmblem(id, uid, false);
            unit.RefreshEmblem();
            //直接脱下
            emblem.Equipers.Remove(unit.IID);
            emblem.Equipers = emblem.Equipers;
            var cconfig = emblem.GetConfig();
          
            var citem = new DData(cconfig.Attr1, cconfig.AttrValue1, cconfig.Attr2, cconfig.AttrValue2, cconfig.Attr3, cconfig.AttrValue3);
            player.LogEquipEmblem(3, unit.UnitId, unit.Index, (slot + 1),
                            emblem.ClassId, emblem.Index, citem, 0, string.Empty, DData.Empty, "圣痕");

            return await ResponseUtil.SuccessTask();
        }
    }
}
