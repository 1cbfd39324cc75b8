/*
 * Handles message 9204 by delegating to the player's own ChallengeDungeonInfo, passing the player
 * and arguments.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_CHALLENGEDUNGEON_BALANCE : RoleCommand
    {
        public override ushort GetMsgID() { return 9204; }

        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return player.ChallengeDungeonInfo.CMD_CHALLENGEDUNGEON_BALANCE(player, args);
        }
    }
}
