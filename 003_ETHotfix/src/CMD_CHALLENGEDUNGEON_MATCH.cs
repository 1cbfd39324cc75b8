/*
 * Handles message 9205 by delegating to the player's own ChallengeDungeonInfo, passing the player
 * and arguments.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_CHALLENGEDUNGEON_MATCH : RoleCommand
    {
        public override ushort GetMsgID() { return 9205; }

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return player.ChallengeDungeonInfo.CMD_CHALLENGEDUNGEON_MATCH(player, args);
        }
    }
}
