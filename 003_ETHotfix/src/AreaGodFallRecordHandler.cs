/*
 * Handles record type "p22". On write, it passes the parameter at index 5 through
 * BattleRecordSystem.RecordAreaGodFall before the base write. On restore, it parses each stored
 * entry with DData.FromRedis and refreshes its name from the guid at index 4.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public class AreaGodFallRecordHandler : ALogRecordHandler
    {
        public override string Type => "p22";

        public override ETTask<long> WriteAsync(string mailbox, DData data)
        {
            var key = ParamKey.GetParam(5);
            // The rewritten value has to be set before base.WriteAsync runs, or the base write
            // would store the unprocessed one.
            data.Set(key, BattleRecordSystem.RecordAreaGodFall(SingleComponent<BattleRecordComponent>.Instance, mailbox, data.QueryData(key)));
            return base.WriteAsync(mailbox, data);
        }

        public override async ETTask<DData> Restore(Dictionary<string, string> datas)
        {
            var recordMeta = new DData(datas.Count);
            foreach (var kvp in datas)
            {
                var record = DData.FromRedis(kvp.Value);
                var guid = record.QueryString(ParamKey.GetParam(4));
                var name = await Api.Figure.GetNameAsync(guid);
                // If the lookup returns an empty or missing name, the name already stored at index
                // 0 is kept.
                if (!string.IsNullOrEmpty(name)) record.Set(ParamKey.GetParam(0), name);
                recordMeta.Set(kvp.Key, record);
            }
            await ETTask.CompletedTask;
            return recordMeta;
        }
    }
}
