/*
 * Handles message 2034 by rolling back a unit's awakening in exchange for an item cost looked up
 * from awakening config, then replies with the role's exported bonus.
 */
using ETModel;

namespace ETHotfix
{
    // 英雄 退回觉醒石
    public class CMD_UNIT_AWAKEN_BACK : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 2034;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            long iid = args.QueryLong("iid");
            var unit = player.GetUnit(iid);

            // A missing unit, or one with awakening zero or below, returns success without
            // charging anything.
            if (unit == null || unit.Awaken <= 0)
                return ResponseUtil.Success;
            // 扣除消耗
            var backStone = UnitAwakenConfigCategory.Instance.GetBackStone(unit.Awaken);
            if (player.GetItemNum(1263) < backStone)
                return ResponseUtil.CommonError("NotEnough_Diamond");
            player.CostItem(1263, backStone, "英雄觉醒", true);

            player.RollbackAwaken(iid);

            var newData = new DData();
            var bonus = player.Role.ExportBonus();
            newData.Set("bonus", bonus);
            return newData;
        }
    }
}
