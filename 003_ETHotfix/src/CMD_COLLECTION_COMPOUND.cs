/*
 * Handles message 4001 by passing the player and arguments to the shared CollageHelper and
 * returning its result directly.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_COLLECTION_COMPOUND : RoleCommand
    {
        public override ushort GetMsgID() { return 4001; }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return SingleComponent<CollageHelper>.Instance.CMD_COLLECTION_COMPOUND(player, args);
        }
    }
}
