/*
 * Handles record type "p13". On write, it rewrites the parameter at index 5 through
 * BattleRecordSystem.RecordCastleTrainCamp before delegating to the base. On restore, it parses
 * each entry and sets its name from the guid stored at index 4.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public class CastleTrainCampRecordHandler : ALogRecordHandler
    {
        public override string Type => "p13";

        public override ETTask<long> WriteAsync(string mailbox, DData data)
        {
            var key = ParamKey.GetParam(5);
            // This replaces the value in place on the caller's DData before the base write stores
            // the record.
            data.Set(key, BattleRecordSystem.RecordCastleTrainCamp(SingleComponent<BattleRecordComponent>.Instance, mailbox, data.QueryData(key)));
            return base.WriteAsync(mailbox, data);
        }

        public override async ETTask<DData> Restore(Dictionary<string, string> datas)
        {
            var recordMeta = new DData(datas.Count);
            foreach (var kvp in datas)
            {
                var record = DData.FromRedis(kvp.Value);
                var guid = record.QueryString(ParamKey.GetParam(4));
                // Lookups are awaited one record at a time, so restore time grows with the number
                // of entries.
                var name = await Api.Figure.GetNameAsync(guid);
                if (!string.IsNullOrEmpty(name)) record.Set(ParamKey.GetParam(0), name);
                recordMeta.Set(kvp.Key, record);
            }
            await ETTask.CompletedTask;
            return recordMeta;
        }
    }
}
