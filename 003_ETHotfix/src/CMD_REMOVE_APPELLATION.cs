/*
 * Unequips a title (message 1216). Only type 6 is handled, and only when the given id matches the
 * title currently worn, which resets Title to 0. Any other type succeeds without changes.
 */
using ETModel;
using static ETModel.Serializer;

namespace ETHotfix
{
    public class CMD_REMOVE_APPELLATION : RoleCommand
    {
        public override ushort GetMsgID() { return 1216; }
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int type = args.QueryInt("type");
            int id = args.QueryInt("id");
            if(type == 6)
            {
                if(player.Figure.Title != id)
                {
                    return ResponseUtil.CommonError("");
                }
                player.Figure.Title = 0;
            }
            return ResponseUtil.Success;
        }
    }
}
