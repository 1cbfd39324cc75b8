/*
 * Handles message 6055 by setting daily record 1014 for one race. The race must be in
 * CollectionUtil.NormalRace. Unless the player qualifies for a free unlock, 200 diamonds are
 * checked and spent first; a shortfall returns NotEnough_Diamond before any record changes.
 */
using System.Linq;
using ETModel;

namespace ETHotfix;

public class CMD_DRAW_RACE_UNLOCK : RoleCommand
{
    public override ushort GetMsgID() => 6055;

    public override async ETTask<DData> ProcessCommand(Player player, DData args)
    {
        var race = args.QueryInt("race");
        // 判断种族数据正确性
        if (!SingleComponent<CollectionUtil>.Instance.NormalRace.Contains(race)) return ResponseUtil.CommonError("Data_Error");
        // 是否能够免费解锁
        if (!player.IsFreeRaceDrawUnlock())
        {
            // 未解锁状态开始扣钻
            if(!player.CheckDiamond(200)) return ResponseUtil.CommonError("NotEnough_Diamond");
            player.UseDiamond(200, "势力抽卡解锁");
        }
        // 解锁
        player.SetDailyRecord(1014, race, true);
        return ResponseUtil.Success;
    }
}
