/*
 * Handles message 1742 by placing a unit into a throne slot. After validation it clears any
 * injection on the target throne and takes the unit off its current throne. It then puts the unit
 * in the requested slot, refreshes it and logs the move.
 */
using System;
using ETModel;

namespace ETHotfix
{
    public class CMD_THRONE_SETUNIT : RoleCommand
    {
        public override ushort GetMsgID() => 1742;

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
            // An injected throne loses its link first: the inject throne's Inject is zeroed and
            // its attributes are recomputed.
            if (throne.Injected)
            {
                var injectThrone = player.Thrones.GetInjectThrone(throneId);
                injectThrone.Inject = 0;
                throne.Injected = false;
                injectThrone.RefreshThroneAttr();
            }

            player.TakeOffThrone(unitId);
            player.TakeOnThrone(throneId, slot, unitId);
            player.GetUnit(unitId).RefreshThrone();
            TA.LogThroneOn(player.Thrones.Get(throneId), unitId, slot);
            return await ResponseUtil.SuccessTask();
        }
    }
}
