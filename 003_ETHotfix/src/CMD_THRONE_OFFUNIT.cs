/*
 * Handles message 1743 by taking a unit off a throne. It validates with ThroneHelper using slot 0
 * and rejects an unknown throne with an empty error. It then takes the unit off, refreshes that
 * unit's throne state and logs the removal.
 */
using System;
using ETModel;

namespace ETHotfix
{
    public class CMD_THRONE_OFFUNIT : RoleCommand
    {
        public override ushort GetMsgID() => 1743;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int throneId = args.QueryInt("throne");
            long unitId = args.QueryLong("unit");

            var err = SingleComponent<ThroneHelper>.Instance.CheckUnitTakeOnThrone(player, unitId, throneId, 0);
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }

            var throne = player.Thrones.Get(throneId);
            if (throne == null)
            {
                return ResponseUtil.CommonError("");
            }

            // Read before TakeOffThrone so the log records the position the unit held.
            var unitPos = throne.GetUnitPos(unitId);
            err = player.TakeOffThrone(throneId, unitId);
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }
            player.GetUnit(unitId).RefreshThrone();
            TA.LogThroneOff(throne, unitId, unitPos);
            return await ResponseUtil.SuccessTask();
        }
    }
}
