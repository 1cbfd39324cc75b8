/*
 * Handles record type "p2". Restore builds each entry from its raw string. If the parameter at
 * index 2 is a non-empty string, it is replaced by the structure DData.FromRedisX parses from it.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public class TowerRecordHandler : ALogRecordHandler
    {
        public override string Type => "p2";

        public override async ETTask<DData> Restore(Dictionary<string, string> datas)
        {
            var recordMeta = new DData(datas.Count);
            foreach (var kvp in datas)
            {
                var record = new DData(kvp.Value);
                var deployment = record.QueryString(ParamKey.GetParam(2));
                // Empty or missing values are left untouched rather than passed to FromRedisX.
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
