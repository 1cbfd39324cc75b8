/*
 * Handles record type "p1". On write, it passes one parameter through
 * BattleRecordSystem.RecordLadder before the base write. On restore, it parses each entry and
 * refreshes its name from the guid at index 4.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public class LadderRecordHandler : ALogRecordHandler
    {
        public override string Type => "p1";

        public override ETTask<long> WriteAsync(string mailbox, DData data)
        {
            // The index is counted from the entry count: a record with 10 entries rewrites index
            // 6, so adding or removing entries shifts which parameter is processed.
            var key = ParamKey.GetParam(data.Count - 4);
            data.Set(key, BattleRecordSystem.RecordLadder(SingleComponent<BattleRecordComponent>.Instance, mailbox, data.QueryData(key)));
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
                // An empty lookup result keeps the name already stored at index 0.
                if (!string.IsNullOrEmpty(name)) record.Set(ParamKey.GetParam(0), name);
                recordMeta.Set(kvp.Key, record);
            }
            await ETTask.CompletedTask;
            return recordMeta;
        }
    }
}
