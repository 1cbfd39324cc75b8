/*
 * Handles message 9207 by delegating to the player's own ChallengeDungeonInfo, passing the player
 * and arguments.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_CHALLENGEDUNGEON_QUICK : RoleCommand
    {
        public override ushort GetMsgID() { return 9207; }

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return player.ChallengeDungeonInfo.CMD_CHALLENGEDUNGEON_QUICK(player, args);
        }
    }
}
