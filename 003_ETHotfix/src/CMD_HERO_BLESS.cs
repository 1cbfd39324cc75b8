/*
 * Raises the role's bless level by a requested amount, capped at 1500 in total, and pays one unit
 * of item 1100 per level gained.
 */
using System;
using ETModel;
using static ETModel.Serializer;

namespace ETHotfix
{
    public class CMD_HERO_BLESS : RoleCommand
    {
        public override ushort GetMsgID() { return 1217; }
        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            int num = args.QueryInt("num");
            if(num <= 0)
            {
                return ResponseUtil.CommonError("");
            }
            // Cap example: at level 1490 a request for 20 is cut to 10. At 1500 the remainder is
            // 0, so the max-level error is returned.
            int maxLevelLimit = 1500 - role.Profile.BlessLevel;
            num = Math.Min(maxLevelLimit, num);
            if(num <= 0)
            {
                return ResponseUtil.CommonError("Unit_Max_Bless_Level");
            }
            // The cost is checked before anything changes, so a failed check leaves both level and
            // items untouched.
            string check = role.CheckCostX(1100, num);
            if(check != null)
            {
                return ResponseUtil.CommonError(check);
            }

            role.CostItem(1100, num, "英雄祝福", true);
            role.Profile.BlessLevel += num;
            role.CultivateData.RefreshBlessAttr();
            role.AddExtraMessage(11, 14);
            return ResponseUtil.Success;
        }
    }
}
