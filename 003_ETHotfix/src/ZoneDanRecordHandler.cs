/*
 * Handles record type "p11". Writes replace the parameter at index 5 with the result of
 * BattleRecordSystem.RecordZoneDan, then defer to the base write. Restore parses each stored entry
 * with DData.FromRedis under its original field name.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public class ZoneDanRecordHandler : ALogRecordHandler
    {
        public override string Type => "p11";

        public override ETTask<long> WriteAsync(string mailbox, DData data)
        {
            var key = ParamKey.GetParam(5);
            // The replacement has to happen before base.WriteAsync, because the base stores
            // whatever the record then holds.
            data.Set(key, BattleRecordSystem.RecordZoneDan(SingleComponent<BattleRecordComponent>.Instance, mailbox, data.QueryData(key)));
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
            await ETTask.CompletedTask;
            return recordMeta;
        }
    }
}
