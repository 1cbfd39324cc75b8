/*
 * Handles record type "p12". On write, it passes one parameter through
 * BattleRecordSystem.RecordRallyMatch before the base write. On restore, it parses each entry and
 * fills in name, icon and frame from the guid stored at index 4.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public class RallyMatchRecordHandler : ALogRecordHandler
    {
        public override string Type => "p12";

        public override ETTask<long> WriteAsync(string mailbox, DData data)
        {
            // The index is counted from the end: a record with 10 entries rewrites index 7, so
            // changing the entry count changes which parameter RecordRallyMatch receives.
            var key = ParamKey.GetParam(data.Count - 3);
            data.Set(key, BattleRecordSystem.RecordRallyMatch(SingleComponent<BattleRecordComponent>.Instance, mailbox, data.QueryData(key)));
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
                // The name is only overwritten when non-empty, but icon and frame at indexes 9 and
                // 10 are set whatever the lookups return.
                if (!string.IsNullOrEmpty(name)) record.Set(ParamKey.GetParam(0), name);
                // Each record waits on three lookups in turn before the next entry is parsed.
                var icon = await Api.Figure.GetIconAsync(guid);
                record.Set(ParamKey.GetParam(9), icon);
                var frame = await Api.Figure.GetFrameAsync(guid);
                record.Set(ParamKey.GetParam(10), frame);
                recordMeta.Set(kvp.Key, record);
            }
            await ETTask.CompletedTask;
            return recordMeta;
        }
    }
}
