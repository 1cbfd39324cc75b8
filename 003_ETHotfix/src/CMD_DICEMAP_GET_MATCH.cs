/*
 * Handles message 8411. It sends the player guid and the current MatchTempData to the zone with
 * request 16003, stores the returned data only on success, and passes the zone reply straight
 * back.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_DICEMAP_GET_MATCH : RoleCommand
    {
        public override ushort GetMsgID() => 8411;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var result = await Api.Zone.SendDefaultZone(16003, new DData("player", player.Guid, "data", player.DiceMapInfo.MatchTempData));
            if (ErrType.IsSuccess(result))
            {
                player.DiceMapInfo.MatchTempData = result.QueryData("data");
            }

            return result;
        }
    }
}
