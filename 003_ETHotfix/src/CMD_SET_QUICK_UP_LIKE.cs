/*
 * Replaces the player profile's QuickUpLike data with the client's "l" payload.
 */
using System;
using System.Linq;
using ETModel;
using dr;

namespace ETHotfix
{
    public class CMD_SET_QUICK_UP_LIKE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return CommandID.CMD_SET_QUICK_UP_LIKE;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            DData data = args.QueryData("l");
            // An absent or empty payload leaves the stored data unchanged but still answers
            // success.
            if (data == null || data.Count <= 0) return ResponseUtil.Success;

            player.Profile.QuickUpLike = data;
            return ResponseUtil.Success;
        }
    }
}
