/*
 * Lets the client write a daily record (message 1204), limited to keys that RecordKey.IsClient
 * accepts with its flag set to true. Status keys take a boolean value and all others an integer. A
 * subType of 0 writes the key itself, and any other subType writes that sub-entry.
 */
using System;
using ETModel;
using static ETModel.Serializer;

namespace ETHotfix
{
    public class CMD_SET_DAILY_RECORD : RoleCommand
    {
        public override ushort GetMsgID() { return 1204; }
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int mask = args.QueryInt("type");
            // Rejected keys return Data_Error without logging, unlike the SetRecord handler, which
            // logs them.
            if (!RecordKey.IsClient(mask, true))
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            int subType = args.QueryInt("subType");
            if (RecordKey.IsStatus(mask))
            {
                bool val = args.QueryBoolean("value");
                if (subType != 0)
                {
                    player.SetDailyRecord(mask, subType, val);
                }
                else
                {
                    player.SetDailyRecord(mask, val);
                }
            }
            else
            {
                int val = args.QueryInt("value");
                if (subType != 0)
                {
                    player.SetDailyRecord(mask, subType, val);
                }
                else
                {
                    player.SetDailyRecord(mask, val);
                }
            }
            return await ResponseUtil.SuccessTask();
        }
    }
}
