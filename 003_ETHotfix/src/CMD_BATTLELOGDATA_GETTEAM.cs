/*
 * Returns the battle log stored under the "index" key, optionally deleting it so it can be fetched
 * only once.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_BATTLELOGDATA_GETTEAM : RoleCommand
    {
        public override ushort GetMsgID() { return 3161; }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            string md5 = args.QueryString("index");
            bool isOnce = args.QueryBoolean("isOnce");
            DData logData = SingleComponent<BattleLogDataComponent>.Instance.GetLog(md5);
            // The log is already held in logData before removal, so an isOnce request still gets
            // its data.
            if (isOnce)
            {
                SingleComponent<BattleLogDataComponent>.Instance.Remove(md5);
            }
            // A null or empty log is reported as Data_Expired.
            if (logData == null || logData.Count <= 0)
            {
                return ResponseUtil.CommonError("Data_Expired");
            }
            DData data = new DData();
            data.SetData("log", logData);
            return data;
        }
    }
}
