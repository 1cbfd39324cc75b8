/*
 * Returns the legion war team of the player whose guid is in the request, using the player API.
 */
using ETModel;

namespace ETHotfix;

public class CMD_LEGIONWAR_VIEW_TEAM : LegionCommand
{
    public override ushort GetMsgID() => 6905;

    public override ETTask<DData> ProcessCommand(Player player, DData args)
    {
        return Api.Player.GetTeamAsync(args.QueryString("guid"), TeamType.LegionWar);
    }
}
