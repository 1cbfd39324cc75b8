/*
 * Handles record type "p4". Restore builds each entry with the DData string constructor. When the
 * parameter at index 3 holds a non-empty string, that string is replaced by the structure
 * DData.FromRedisX parses from it.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public class NormalRecordHandler : ALogRecordHandler
    {
        public override string Type => "p4";
        
        public override async ETTask<DData> Restore(Dictionary<string, string> datas)
        {
            var recordMeta = new DData(datas.Count);
            foreach (var kvp in datas)
            {
                var record = new DData(kvp.Value);
                var deployment = record.QueryString(ParamKey.GetParam(3));
                // Missing or empty values stay as stored, so FromRedisX only receives non-empty
                // text.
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
