/*
 * Manages resonance slots: unlocking a slot by paying items or diamonds, placing a unit into a
 * slot, and removing it. Placing checks the function lock, the unit's race and link state and the
 * slot, and rebirths any unit above level 1. It then refreshes resonance on the unit, and also on
 * equipment for slots below 7 once the maximum unlock is reached. Removing clears the slot, starts
 * its cooldown and refreshes the unit.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_RESONATE_UNLOCK : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return MessageOpcode.CMD_RESONATE_UNLOCK;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var slot = args.QueryInt("slot");
            var error = player.Role.ResonanceInfo.CheckUnlock(slot);
            if (!string.IsNullOrEmpty(error))
            {
                return ResponseUtil.CommonError(error);
            }
            // Items are preferred: 100 of the unlock item are taken when the player holds them,
            // otherwise 1000 diamonds. With neither, nothing is spent and the slot stays locked.
            if (player.GetItemNum(ItemConfig.ResonanceSlotUnlockItem) >= 100)
            {
                player.CostItem(ItemConfig.ResonanceSlotUnlockItem, 100, "解锁共鸣槽位");
            }
            else if (player.CheckDiamond(1000))
            {
                player.UseDiamond(1000, "解锁共鸣槽位");
            }
            else
            {
                return ResponseUtil.CommonError(ErrType.NotEnough_Item);
            }
            // The flag is set only after payment has succeeded.
            player.ResonanceInfo.SetUnitSlotFlag(slot);
            return ResponseUtil.Success;
        }
    }

    public class CMD_RESONATE_TAKEON : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return MessageOpcode.CMD_RESONATE_TAKEON;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var slot = args.QueryInt("slot");
            var iid = args.QueryLong("iid");
            //是否解除
            if (!player.IsUnlockResonance())
            {
                return ResponseUtil.CommonError(ErrType.LockedFunctionForPlayer);
            }
            var unit = player.GetUnit(iid);
            if (unit == null)
            {
                return ResponseUtil.CommonError(ErrType.Unit_NoFound);
            }
            // OtherWorld units, and units with a positive Link, are refused before the slot check.
            if(unit.Config().UnitRace == UnitRace.OtherWorld)
            {
                return ResponseUtil.CommonError(ErrType.Unit_UnLink);
            }
            if (unit.Link > 0)
            {
                return ResponseUtil.CommonError(ErrType.UnitInLinkCannotTakeOn);
            }
            var error = player.Role.ResonanceInfo.CheckSlotOnUnit(slot, iid);
            if (!string.IsNullOrEmpty(error))
            {
                return ResponseUtil.CommonError(error);
            }
            // A unit above level 1 goes through RebirthUnit before it is assigned; a rebirth error
            // aborts with the slot unchanged.
            if (unit.Level > 1)
            {
                error = player.RebirthUnit(iid, false);
                if (error != null)
                {
                    return ResponseUtil.CommonError(error);
                }
            }
            player.Role.ResonanceInfo.SetUnitSlot(slot, iid);
            // Equipment resonance is refreshed only once the maximum resonance unlock is reached
            // and the slot index is below 7.
            if (player.IsUnlockResonanceMax() && slot < 7)
            {
                player.ResonanceInfo.RefreshEquipResonance();
            }
            unit.RefreshResonance();
            // Queues a unit refresh message to go out alongside the success reply.
            player.AddExtraMessage(ExtraMessageType.RefreshUnit, unit.IID);
            TA.LogResonanceUnitSlot(player, slot, iid.UID(), null, unit.UnitId, 0);
            return ResponseUtil.Success;
        }
    }

    public class CMD_RESONATE_TAKEOFF : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return MessageOpcode.CMD_RESONATE_TAKEOFF;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            //是否解除
            if (!player.IsUnlockResonance())
            {
                return ResponseUtil.CommonError(ErrType.LockedFunctionForPlayer);
            }
            var slot = args.QueryInt("slot");
            var error = player.Role.ResonanceInfo.CheckSlotOffUnit(slot);
            if (!string.IsNullOrEmpty(error))
            {
                return ResponseUtil.CommonError(error);
            }
            // The slot's unit id is read before SetUnitSlot clears it to 0, because the refresh
            // and the log below still need it.
            var iid = player.Role.ResonanceInfo.GetUnit(slot);
            player.Role.ResonanceInfo.SetUnitSlot(slot, 0);
            // Sets the slot cooldown end to DateMgr.Game.Now + 86400, with 1 as the first
            // argument.
            player.Role.ResonanceInfo.SetSlotCool(1, slot, DateMgr.Game.Now + 86400);
            if (player.IsUnlockResonanceMax() && slot < 7)
            {
                player.ResonanceInfo.RefreshEquipResonance();
            }
            var unit0 = player.Role.GetUnit(iid);
            // The null-conditional skips the refresh when the role no longer finds the unit.
            unit0?.RefreshResonance();
            var unit1 = player.GetUnit(iid);
            TA.LogResonanceUnitSlot(player, slot, null, iid.UID(), 0, unit1.UnitId);
            return new DData();
        }
    }
}
