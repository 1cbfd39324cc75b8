/*
 * Handles message 4002 by awaiting the shared CollageHelper's activate handler with the player and
 * arguments.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_COLLECTION_ACTIVE : RoleCommand
    {
        public override ushort GetMsgID() { return 4002; }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return await SingleComponent<CollageHelper>.Instance.CMD_COLLECTION_ACTIVE(player, args);
        }
    }
}
