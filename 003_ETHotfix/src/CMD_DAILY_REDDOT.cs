/*
 * Handles message 1016 by setting daily record 1011 for the given id to 1. Repeat calls while that
 * record exists leave it untouched, and an empty response is returned.
 */
using CenterModel;
using ETModel;

namespace ETHotfix;

// 红点信息接口
public class CMD_DAILY_REDDOT : RoleCommand
{
    public override ushort GetMsgID() => 1016;

    public override async ETTask<DData> ProcessCommand(Player player, DData args)
    {
        var rep = new DData();
        var id = args.QueryInt("id");
        
        if (!player.HasDailyRecord(1011, id))
        {
            player.AddDailyRecord(1011, id, 1);
        }
        return rep;
    }
}
