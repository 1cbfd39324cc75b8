/*
 * Handles record type "p16". On write, it rewrites the parameter at index 5 through
 * BattleRecordSystem.RecordGodRegion before the base write. On restore, it parses each stored
 * entry with DData.FromRedis and keeps its field name as the key.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public class GodRegionRecordHandler : ALogRecordHandler
    {
        public override string Type => "p16";

        public override ETTask<long> WriteAsync(string mailbox, DData data)
        {
            var key = ParamKey.GetParam(5);
            data.Set(key, BattleRecordSystem.RecordGodRegion(SingleComponent<BattleRecordComponent>.Instance, mailbox, data.QueryData(key)));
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
            // This is the method's only await, so it completes without suspending.
            await ETTask.CompletedTask;
            return recordMeta;
        }
    }
}
