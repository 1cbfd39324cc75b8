/*
 * Handles message 1745 by raising a throne's star by one. After ThroneHelper's check it spends the
 * throne's piece items and calls ThemeComponentSystem.AssignBalance for the throne's domain and
 * class. It then increments Star and recomputes attributes.
 */
using System;
using System.Numerics;
using ETModel;

namespace ETHotfix
{
    public class CMD_THRONE_STARUP : RoleCommand
    {
        public override ushort GetMsgID() => 1745;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var throneId = args.QueryInt("throne");
            var err = SingleComponent<ThroneHelper>.Instance.CheckThroneStarUp(player, throneId);
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }
            var throne = player.Thrones.Get(throneId);
            // Cost is looked up for the star being reached, so at star 2 it reads the quality's
            // row for star 3.
            var config = ThroneStarConfigCategory.Instance.GetStarChipNum(throne.Config().Quality, throne.Star + 1);
            player.CostItem(ItemHelper.GetPieceId(throne.ClassId), config, "契物升星");
            ThemeComponentSystem.AssignBalance(SingleComponent<ThemeComponent>.Instance, throne.Domain, throne.ClassId);
            throne.Star++;
            throne.RefreshThroneAttr();
            
            TA.LogThroneStarUp(throne);
            return await ResponseUtil.SuccessTask();
        }
    }
}
