/*
 * Flips an emblem's lock flag. Locked emblems are refused by compose and decompose and skipped by
 * the bulk merge.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_EMBLEM_LOCK : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 4239;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var id = args.QueryLong("id");
            var emblem = player.Emblems.Get(id);
            if (emblem == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            // Sending the request again undoes the lock.
            emblem.Lock = !emblem.Lock;
            return await ResponseUtil.SuccessTask();
        }
    }
}
