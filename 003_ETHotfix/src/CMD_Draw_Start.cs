/*
 * Handles message 6052, the main draw of 1 or 10 cards. It is paid with token item 1201, with
 * diamonds as a fallback and a free single draw within the daily allowance. It builds a DrawParam
 * from the role's guard counters and totals, adding tutorial cards, an SSS guard, SSS boosts, team
 * weights and a periodic four-orange ten draw, then calls TryDraw. Afterwards it writes the
 * counters back and updates totals, score and task, theme and record progress.
 */
using System.Collections.Generic;
using System.Linq;
using CenterModel;
using ETModel;

namespace ETHotfix;

public class CMD_DRAW_START : RoleCommand
{
    public override ushort GetMsgID() => 6052;

    public override async ETTask<DData> ProcessCommand(Player player, DData args)
    {
        // 容错处理(英雄位数量的处理)
        if (player.UnitContainer.GetHerosCount() >= player.GetHeroBagLimit())
        {
            return ResponseUtil.CommonError("Unit_HeroBagFull");
        }

        // 获取本次抽卡类型
        var num = args.QueryInt("num");
        var isTutorial = args.QueryBoolean("isTutorial");

        switch (num)
        {
            case 1:
            case 10:
            {
                var tokenNum = num;
                // 一抽免费
                if (num == 1 && player.Daily.FreeDrawTimes < player.GetTotalDailyFreeDraw())
                {
                    tokenNum = 0;
                }

                if (isTutorial)
                {
                    if (num == 1)
                    {
                        // The client's tutorial flag is honored only while record 4 (single draw)
                        // or record 10 (ten draw) is unset.
                        isTutorial = !player.HasRecord(4);
                    }
                    else
                    {
                        isTutorial = !player.HasRecord(10);
                    }
                }
                
                
                var currNum = player.GetItemNum(1201);
                if (currNum < tokenNum)
                {
                    // When tokens fall short, diamonds pay instead: 250 for one card and 2200 for
                    // ten. If the player has too few diamonds, the request fails with
                    // Draw_NotEnough_Token.
                    var needDiamond = num == 1 ? 250 : 2200;
                    if (player.CheckDiamond(needDiamond))
                    {
                        player.UseDiamond(needDiamond, "抽卡");
                        player.AddGlobalAttrRecord(GlobalAttrRequire.UseDrawToken, num);
                    }
                    else
                    {
                        return ResponseUtil.CommonError("Draw_NotEnough_Token");
                    }
                }
                else if (tokenNum > 0)
                {
                    player.CostItem(1201, tokenNum, "抽卡", true);
                    // globalAttr统计--->
                    player.AddGlobalAttrRecord(GlobalAttrRequire.UseDrawToken,num);
                }
                else
                {
                    player.Daily.FreeDrawTimes += 1;
                }

                var role = player.Role;
                // 获取抽卡次数
                var totalTimes = role.DrawInfo.TotalNormalTimes;
                // The purple guard is 10 while fewer than 60 draws have been made, then 20.
                var purpleGuard = totalTimes < 60 ? 10 : 20;
                // 准备好抽卡参数
                var param = new DrawParam(role.DrawInfo.GuardNormalTimes, purpleGuard);
                param.SetExtra(0, HornType.DrawPurple, tokenNum == 0);
                // 新手卡数据
                if (num == 1 && !role.HasRecord(4))
                {
                    // The role's first single draw loads card 12005 with SpecialGuard 1 and sets
                    // record 4. That record was already read by the tutorial check above.
                    param.SpecialCard = 12005;
                    param.SpecialGuard = 1;
                    role.SetRecord(4, true);
                }

                if (isTutorial && num == 10)
                {
                    // A tutorial ten draw caps MaxQuality at 2 and clears NormalGuard. The first
                    // one also loads card 14003 with SpecialGuard Next(num) + 1 and sets record
                    // 10.
                    param.MaxQuality = 2;
                    param.NormalGuard = 0;
                    if (!role.HasRecord(10))
                    {
                        param.SpecialCard = 14003;
                        param.SpecialGuard = RandomX.I.Next(num) + 1;
                        role.SetRecord(10, true);
                    }
                }

                param.DimmingTimes = role.DrawInfo.DimmingNormalTimes;
                // The dimming guard is fixed at 400. The SSS guard is 100 up to and including 500
                // total draws, then 150.
                param.DimmingGuard = 400;
                // 500次以内SSS保底100次，之后150次
                if (totalTimes <= 500)
                {
                    param.OrangeSSSTimes = role.DrawInfo.OrangeSSSNormalTimes;
                    param.OrangeSSSGuard = 100;
                }
                else
                {
                    param.OrangeSSSTimes = role.DrawInfo.OrangeSSSNormalTimes;
                    param.OrangeSSSGuard = 150;
                }
                
                // When both counts are 85, OrangeSSSProps becomes 30. When both are 95, it becomes
                // 40. Below 80, or at 100 or more, it is left unset.
                if (role.DrawInfo.OrangeSSSNormalTimes == totalTimes && totalTimes >= 80)
                {
                    if (totalTimes <= 90)
                    {
                        param.OrangeSSSProps = 30;
                    }
                    else if (totalTimes < 100)
                    {
                        param.OrangeSSSProps = 40;
                    }
                }
                // 如果SS抽满
                if (totalTimes >= 160 && totalTimes <= 800)
                {
                    // Between 160 and 800 total draws, each unit in the role's team whose config
                    // has ExDrawType.SSS gets an extra weight of 30 via AddExtProp.
                    var team = role.GetTeam();
                    if (team != null)
                    {
                        var keys = new List<int>(team.ID2Unit.Keys);
                        for (int i = 0; i < keys.Count; i++)
                        {
                            var unitId = keys[i];
                            var config = UnitConfigCategory.Instance.Get(unitId);
                            if(config == null || config.GetUnitExDrawType() != ExDrawType.SSS) continue;
                            param.AddExtProp(unitId, 30);
                        }
                    }
                }

                if (num >= 10)
                {
                    param.AccuPurple = true;
                }
                
                // 四个橙卡随机抽卡任务
                if (player.DrawInfo.TenDrawFourOrangeRandomTimes == 0 && !player.HasRecord(20))
                {
                    using (var rd = RandomX.Get(player.ActorId))
                    {
                        // The first threshold is picked once from Select(700, 3000), seeded by
                        // player.ActorId, while record 20 is unset.
                        player.DrawInfo.TenDrawFourOrangeRandomTimes = rd.Select(700, 3000);
                    }
                }

                // (0, 1, 2, 3, 4, 5, 6, 7, 8, 9) 四个随机数
                if (num >= 10 && totalTimes >= player.DrawInfo.TenDrawFourOrangeRandomTimes)
                {
                    // When totalTimes reaches the threshold, a ten draw picks 4 of the 10 slot
                    // indexes for the special result. The threshold then moves to the next block
                    // of 3000: after the first hit TenDrawFourOrangeTotalTimes is 1, so the next
                    // threshold is Select(3700, 6000).
                    param.TaskSpecialTenDraw = true;
                    param.TaskSpecialIndexArr = RandomX.I.SelectItems(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 }, 4).ToArray();
                    player.SetRecord(20, true);
                    player.DrawInfo.TenDrawFourOrangeTotalTimes += 1;
                    var currTimes = player.DrawInfo.TenDrawFourOrangeTotalTimes * 3000;
                    player.DrawInfo.TenDrawFourOrangeRandomTimes = RandomX.I.Select(currTimes + 700, currTimes + 3000);
                }

                var rep = role.TryDraw(DrawType.None, num, ref param, "抽卡");
                 
                // TryDraw updates param through ref, and these copies persist the counters.
                // TotalNormalTimes rises only afterwards, so every threshold above used the
                // pre-draw count.
                role.DrawInfo.GuardNormalTimes = param.NormalTimes;
                role.DrawInfo.OrangeSSSNormalTimes = param.OrangeSSSTimes;
                role.DrawInfo.DimmingNormalTimes = param.DimmingTimes;
                role.DrawInfo.TotalNormalTimes += num;
                // This repeats the payment test to split diamond draws from token draws. A free
                // draw has tokenNum 0 and is counted in TotalNormalTokenTimes whenever the item
                // count is zero or more.
                if (currNum < tokenNum)
                {
                    role.DrawInfo.TotalNormalDiamondTimes += num;
                }
                else
                {
                    role.DrawInfo.TotalNormalTokenTimes += num;
                }

                RoleExtension.RefreshTaskProg(role, 1049);
                role.DrawInfo.AccuScore += DrawAccuConfig.GetDrawScore(DrawType.None, num);
                role.AddDailyTaskProg(6, num);
                role.AddWeeklyTaskProg(2001, num);
                role.AddThemeProg(3, num);
                role.AddThemeProg(84, num);
                // Record 1004 counts single draws and record 1005 counts ten draws.
                role.AddRecord(num == 1 ? 1004 : 1005, 1);
                // 免费抽卡统计globalAttr--->
                if (tokenNum == 0)
                {
                    player.AddGlobalAttrRecord(GlobalAttrRequire.FreeDraw,num);
                }
                // 唤醒期间任务额外奖励
                var others = role.ExportBonus();
                // Rewards are attached only when ExportBonus returns something.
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
