/*
 * Handles message 4003 by awaiting the shared CollageHelper's star handler with the player and
 * arguments.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_COLLECTION_STAR : RoleCommand
    {
        public override ushort GetMsgID() { return 4003; }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return await SingleComponent<CollageHelper>.Instance.CMD_COLLECTION_STAR(player, args);
        }
    }
}
