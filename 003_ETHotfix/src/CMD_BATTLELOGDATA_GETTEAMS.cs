/*
 * Fetches several battle logs at once from the string list under "indexs" and returns them under
 * "logs".
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public class CMD_BATTLELOGDATA_GETTEAMS : RoleCommand
    {
        public override ushort GetMsgID() { return 3162; }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            List<string> md5s = args.QueryStringList("indexs");
            List<DData> logs = SingleComponent<BattleLogDataComponent>.Instance.GetLogs(md5s);

            // A null or empty result is reported as Data_Expired rather than sent back as an empty
            // list.
            if (logs == null || logs.Count <= 0)
            {
                return ResponseUtil.CommonError("Data_Expired");
            }
            DData data = new DData();
            data.Set("logs", logs);
            return data;
        }
    }
}
