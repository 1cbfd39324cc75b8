/*
 * Message 1211 loads log records the same way as message 1202: the type and version from the
 * request go to LogRecordComponentSystem.LoadRecords for the role, and that result is returned.
 */
using System;
using ETModel;
using static ETModel.Serializer;

namespace ETHotfix
{
    public class CMD_QUERY_HANGBATTLE_RECORD : RoleCommand
    {
        public override ushort GetMsgID() { return 1211; }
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
