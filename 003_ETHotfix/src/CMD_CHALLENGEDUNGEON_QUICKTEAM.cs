/*
 * Handles message 9201 by delegating to the player's own ChallengeDungeonInfo, passing the player
 * and arguments to its quick team handler.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_CHALLENGEDUNGEON_QUICKTEAM : RoleCommand
    {
        public override ushort GetMsgID() { return 9201; }

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return player.ChallengeDungeonInfo.CMD_CHALLENGEDUNGEON_QUICKTEAM(player, args);
        }
    }
}
