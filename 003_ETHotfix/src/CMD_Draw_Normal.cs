/*
 * Handles message 6058, a normal draw of 1 or 10 cards paid with item 1071. A single draw is free
 * while the day's free count is below the player's allowance; otherwise tokens are checked and
 * spent. The draw runs through TryDraw with DrawType.Normal. Afterwards totals, accumulated score
 * and task progress are updated, and any exported bonus is attached as rewards.
 */
using CenterModel;
using ETModel;

namespace ETHotfix;

public class CMD_DRAW_NORMAL : RoleCommand
{
    public override ushort GetMsgID() => 6058;

    public override async ETTask<DData> ProcessCommand(Player player, DData args)
    {
        // Checked before anything is spent, so a full hero bag rejects the request at no cost.
        if (player.UnitContainer.GetHerosCount() >= player.GetHeroBagLimit())
        {
            return ResponseUtil.CommonError("Unit_HeroBagFull");
        }
        var num = args.QueryInt("num");
        switch (num)
        {
            case 1:
            case 10:
            {
                var tokenNum = num;
                // 一抽免费
                if (num == 1 && player.Daily.FreeNormalDrawTimes < player.GetTotalDailyFreeNormalDraw())
                {
                    // tokenNum 0 marks the free draw. Below, it skips the item cost, counts the
                    // free use instead, flags the draw as free in SetExtra and records
                    // GlobalAttrRequire.FreeDraw.
                    tokenNum = 0;
                }

                if (player.GetItemNum(1071) < tokenNum)
                {
                    return ResponseUtil.CommonError("Draw_NotEnough_Token");
                }
                if (tokenNum > 0)
                {
                    player.CostItem(1071, tokenNum, "普通抽卡", true);
                    //globalAttr统计--->
                    player.AddGlobalAttrRecord(GlobalAttrRequire.UseDrawToken,num);
                }
                else
                {
                    player.Daily.FreeNormalDrawTimes += 1;
                }

                var role = player.Role;
                var param = new DrawParam(0, 0);
                // 抽卡必出紫色
                param.SetExtra(70, HornType.DrawPurple, tokenNum == 0);
                // 载入抽卡
                var rep = role.TryDraw(DrawType.Normal, num, ref param, "普通抽卡");
                // 统计抽卡相关
                role.DrawInfo.TotalNormalDrawTimes += num;
                RoleExtension.RefreshTaskProg(role, 1049);
                // Score is added according to DrawType.Normal and num. This is the AccuScore that
                // the score draw later spends in blocks of 1000.
                role.DrawInfo.AccuScore += DrawAccuConfig.GetDrawScore(DrawType.Normal, num);
                role.AddDailyTaskProg(6, num);
                role.AddWeeklyTaskProg(2001, num);
                // 免费抽卡统计globalAttr--->
                if(tokenNum == 0)
                {
                    player.AddGlobalAttrRecord(GlobalAttrRequire.FreeDraw,num);
                }
                // 唤醒期间任务额外奖励
                var others = role.ExportBonus();
                if (others != null)
                {
                    rep.Add("rewards", others);
                }

                return rep;
            }
        }

        return ResponseUtil.CommonError("Data_Error");
    }
}
