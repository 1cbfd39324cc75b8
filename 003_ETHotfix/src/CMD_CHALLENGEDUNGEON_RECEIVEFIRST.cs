/*
 * Handles message 9206 by delegating to the player's own ChallengeDungeonInfo, passing the player
 * and arguments to its first-reward handler.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_CHALLENGEDUNGEON_RECEIVEFIRST : RoleCommand
    {
        public override ushort GetMsgID() { return 9206; }

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return player.ChallengeDungeonInfo.CMD_CHALLENGEDUNGEON_RECEIVEFIRST(player, args);
        }
    }
}
