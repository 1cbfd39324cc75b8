/*
 * Handles message 6053, saving up to four wished unit ids under the race's key in the player's
 * DrawWishs and creating that data on first use.
 */
using CenterModel;
using ETModel;

namespace ETHotfix;

public class CMD_DRAW_WISH : RoleCommand
{
    public override ushort GetMsgID() => 6053;

    public override async ETTask<DData> ProcessCommand(Player player, DData args)
    {
        var wishs = args.QueryIntList("list");
        var race = args.QueryInt("race");
        // 开始检查查询的数据，种族可以为0
        if (wishs == null || wishs.Count > 4) return ResponseUtil.CommonError("Data_Error");
        // 检查数据的可用性
        for (int i = 0; i < wishs.Count; i++)
        {
            var e = wishs[i];
            if (e <= 0) continue;
            // Non-positive entries were skipped above as empty slots. Any other id must exist and
            // have CanWish set. When race is 0, the unit at index i must belong to GetRace(i + 1),
            // so slot 0 is checked against race 1.
            var config = UnitConfigCategory.Instance.Get(e);
            // 还是无法抽取愿望角色
            if (config == null || !config.Other.QueryBoolean("CanWish") || 
                (race == 0 && (int)config.UnitRace != SingleComponent<CollectionUtil>.Instance.GetRace(i + 1))) return ResponseUtil.CommonError("Data_Error");
        }
        // 数据储存
        var dd = player.DrawInfo.DrawWishs;
        dd ??= new DData();
        dd.Set(race.ToString(), wishs);
        player.DrawInfo.DrawWishs = dd;
        return ResponseUtil.Success;
    }
}
