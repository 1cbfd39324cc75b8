/*
 * Handles message 4004 by awaiting the shared CollageHelper's upgrade handler with the player and
 * arguments.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_COLLECTION_UPGRADE : RoleCommand
    {
        public override ushort GetMsgID() { return 4004; }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return await SingleComponent<CollageHelper>.Instance.CMD_COLLECTION_UPGRADE(player, args);
        }
    }
}
