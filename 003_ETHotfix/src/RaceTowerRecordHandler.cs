/*
 * Handles record type "p3". Restore builds each entry from its raw string. When index 3 holds a
 * non-empty string, it expands that value with DData.FromRedisX and stores the result back under
 * the same key.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public class RaceTowerRecordHandler : ALogRecordHandler
    {
        public override string Type => "p3";

        public override async ETTask<DData> Restore(Dictionary<string, string> datas)
        {
            var recordMeta = new DData(datas.Count);
            foreach (var kvp in datas)
            {
                var record = new DData(kvp.Value);
                var deployment = record.QueryString(ParamKey.GetParam(3));
                // This guard skips records whose index 3 is missing or empty; those records keep
                // their stored value.
                if (!string.IsNullOrEmpty(deployment))
                {
                    record.Set(ParamKey.GetParam(3), DData.FromRedisX(deployment));
                }
                recordMeta.Set(kvp.Key, record);
            }
            await ETTask.CompletedTask;
            return recordMeta;
        }
    }
}
