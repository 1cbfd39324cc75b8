/*
 * The SetRecord counterpart of the daily handler (message 1203). Keys must pass RecordKey.IsClient
 * with false, status keys take a boolean and others an integer, and subType 0 targets the key
 * itself rather than a sub-entry.
 */
using System;
using ETModel;
using static ETModel.Serializer;

namespace ETHotfix
{
    public class CMD_SET_RECORD : RoleCommand
    {
        public override ushort GetMsgID() { return 1203; }
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int mask = args.QueryInt("type");
            if (!RecordKey.IsClient(mask, false))
            {
                // A refused key is logged together with its subType and its value read as a
                // boolean before Data_Error is returned.
                Log.Error($"客户端尝试设置不被允许的记录Key: {mask}-{args.QueryInt("subType")}-{args.QueryBoolean("value")}");
                return ResponseUtil.CommonError("Data_Error");
            }

            int subType = args.QueryInt("subType");
            if (RecordKey.IsStatus(mask))
            {
                bool val = args.QueryBoolean("value");
                if (subType != 0)
                {
                    player.SetRecord(mask, subType, val);
                }
                else
                {
                    player.SetRecord(mask, val);
                }
            }
            else
            {
                int val = args.QueryInt("value");
                if (subType != 0)
                {
                    player.SetRecord(mask, subType, val);
                }
                else
                {
                    player.SetRecord(mask, val);
                }
            }
            return await ResponseUtil.SuccessTask();
        }
    }
}
