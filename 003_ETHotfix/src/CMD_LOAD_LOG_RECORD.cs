/*
 * Answers message 1202 by loading the role's log records of the requested type through
 * LogRecordComponentSystem, passing the client's version unchanged, and returning that result as
 * is.
 */
using System;
using ETModel;
using static ETModel.Serializer;

namespace ETHotfix
{
    public class CMD_LOAD_LOG_RECORD : RoleCommand
    {
        public override ushort GetMsgID() { return 1202; }
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            string type = args.QueryString("type");
            long version = args.QueryLong("version");
            return await LogRecordComponentSystem.LoadRecords(
                SingleComponent<LogRecordComponent>.Instance
                , player.Role, type, version);
        }
    }
}
