/*
 * Handles message 1744 by seating a unit in a chosen throne slot and swapping occupants. After
 * validation, the unit is taken off any throne it already sits on. The slot's previous occupant,
 * if there is one, is taken off; when the incoming unit came from another throne, that occupant is
 * placed in the slot it vacated. Each moved unit is refreshed and the replacement is logged.
 */
using System;
using System.Linq;
using ETModel;

namespace ETHotfix
{
    public class CMD_THRONE_REPLACE : RoleCommand
    {
        public override ushort GetMsgID() => 1744;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int throneId = args.QueryInt("throne");
            int slot = args.QueryInt("slot");
            long unitId = args.QueryLong("unit");

            var err = SingleComponent<ThroneHelper>.Instance.CheckUnitTakeOnThrone(player, unitId, throneId, slot);
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }

            var throne = player.Thrones.Get(throneId);
            var prevUnit = throne.Units[slot];
            // Asking for the unit that already holds the slot succeeds without changing anything.
            if (prevUnit == unitId)
            {
                return await ResponseUtil.SuccessTask();
            }

            var prevThroneSlot = -1;
            ThroneEns prevThrone = null;
            // Finds where the incoming unit sits now; if several thrones list it, the last one
            // scanned wins.
            foreach (ThroneEns item in player.Thrones.Values)
            {
                if (item.Units == null)
                {
                    continue;
                }

                if (item.Units.Contains(unitId))
                {
                    prevThrone = item;
                    prevThroneSlot = item.Units.IndexOf(unitId);
                }
            }
            if (prevThrone != null && prevThroneSlot >= 0)
            {
                player.TakeOffThrone(prevThrone.ClassId, unitId);
                player.GetUnit(unitId).RefreshThrone();
            }
            // An id of zero or less means the slot was empty.
            if (prevUnit > 0)
            {
                player.TakeOffThrone(throneId, prevUnit);
                if (prevThrone != null)
                {
                    player.TakeOnThrone(prevThrone.ClassId, prevThroneSlot, prevUnit);
                }
                player.GetUnit(prevUnit).RefreshThrone();
            }
            player.TakeOnThrone(throneId, slot, unitId);
            player.GetUnit(unitId).RefreshThrone();
            TA.LogThroneReplace(throne, prevUnit, unitId, slot);
            return await ResponseUtil.SuccessTask();
        }
    }
}
