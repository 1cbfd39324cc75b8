/*
 * Handles record type "p10". Writes first rewrite the parameter at index 5 through
 * BattleRecordSystem.RecordCastlePeak, then call the base write. Restore parses each stored entry
 * with DData.FromRedis and keeps it under its original field name.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public class CastlePeakRecordHandler : ALogRecordHandler
    {
        public override string Type => "p10";

        public override ETTask<long> WriteAsync(string mailbox, DData data)
        {
            var key = ParamKey.GetParam(5);
            data.Set(key, BattleRecordSystem.RecordCastlePeak(SingleComponent<BattleRecordComponent>.Instance, mailbox, data.QueryData(key)));
            return base.WriteAsync(mailbox, data);
        }

        public override async ETTask<DData> Restore(Dictionary<string, string> datas)
        {
            var recordMeta = new DData(datas.Count);
            foreach (var kvp in datas)
            {
                var record = DData.FromRedis(kvp.Value);
                recordMeta.Set(kvp.Key, record);
            }
            // Awaiting an already completed task lets this async method return without suspending.
            await ETTask.CompletedTask;
            return recordMeta;
        }
    }
}
