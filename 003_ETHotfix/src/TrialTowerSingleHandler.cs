/*
 * Handles record type "p17". Restore builds each entry from its raw string. A non-empty string at
 * index 2 is replaced by what DData.FromRedisX parses from it.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public class TrialTowerSingleHandler : ALogRecordHandler
    {
        public override string Type => "p17";

        public override async ETTask<DData> Restore(Dictionary<string, string> datas)
        {
            var recordMeta = new DData(datas.Count);
            foreach (var kvp in datas)
            {
                var record = new DData(kvp.Value);
                var deployment = record.QueryString(ParamKey.GetParam(2));
                // An empty or absent value skips the expansion, and the record is still added
                // under its key.
                if (!string.IsNullOrEmpty(deployment))
                {
                    record.Set(ParamKey.GetParam(2), DData.FromRedisX(deployment));
                }
                recordMeta.Set(kvp.Key, record);
            }
            await ETTask.CompletedTask;
            return recordMeta;
        }
    }
}
