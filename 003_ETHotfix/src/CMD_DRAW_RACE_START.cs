/*
 * Handles message 6054, a race-targeted draw of num cards. Once DrawHelper.CheckDraw approves, it
 * spends num of item 1203 and builds a DrawParam from the role's saved guard counters. It then
 * runs TryDrawRace and writes the updated counters back so progress carries into the next request.
 * Dimming races use their own counters plus stone tracking; other races use the shared one.
 */
using CenterModel;
using ETModel;

namespace ETHotfix;

public class CMD_DRAW_RACE_START : RoleCommand
{
    public override ushort GetMsgID() => 6054;

    public override async ETTask<DData> ProcessCommand(Player player, DData args)
    {
        // 判断是否到了幸运抽卡的第n次，随机幸运
        var role = player.Role;
        var num = args.QueryInt("num");
        // A non-null note is an error key returned to the client, so the item cost below is taken
        // only after this check passes.
        var note = SingleComponent<DrawHelper>.Instance.CheckDraw(role, num, DrawType.Race);
        if(note != null) return ResponseUtil.CommonError(note);
        var race = args.QueryInt("race");
        // 扣除代币之类的
        role.CostItem(1203, num, "势力抽卡", true);
        // globalAttr--->
        player.AddGlobalAttrRecord(GlobalAttrRequire.UseDrawToken,num);
        // 如果是九光的，那么用另外一组数据
        int guardRaceTimes;
        int minGuard = 0;
        // 获取晶石抽卡必出的次数
        var stoneNums = 0;

        int guardTime = 0;
        // For dimming races the guard threshold comes from config 2 only when record 22 is set,
        // otherwise it is 0. Other races use config 1.
        if (SingleComponent<CollectionUtil>.Instance.IsDimmingRace(race))
        {
            // 必出蓝卡的次数
            guardRaceTimes = role.DrawInfo.GuardDimmingRaceTimes;
            guardTime = player.HasRecord(22) 
                ? DrawRacePropConfigCategory.Instance.Get(2).GuardTimes 
                : 0;
            stoneNums = role.DrawInfo.GuardDimmingStoneTimes;
            minGuard = 7;
        }
        else
        {
            guardRaceTimes = role.DrawInfo.GuardRaceTimes;
            guardTime = DrawRacePropConfigCategory.Instance.Get(1).GuardTimes;
        }
        
        var param = new DrawParam(guardRaceTimes, guardTime);
        param.SetExtra(race, HornType.DrawPurple, false);
        // 加载技能石加权
        param.SpecialTimes = stoneNums;
        param.SpecialGuard = minGuard;
        // 载入抽卡
        var rep = role.TryDrawRace(num, ref param, "势力抽卡", (UnitRace)race);
        // 记录必出属性
        if (SingleComponent<CollectionUtil>.Instance.IsDimmingRace(race))
        {
            // TryDrawRace updates param through ref, and these copies persist the counters. This
            // branch must mirror the one that loaded them.
            role.DrawInfo.GuardDimmingRaceTimes = param.NormalTimes;
            role.DrawInfo.GuardDimmingStoneTimes = param.SpecialTimes;
        }
        else
        {
            role.DrawInfo.GuardRaceTimes = param.NormalTimes;
        }
        
        // 统计抽卡相关
        role.DrawInfo.TotalRaceTimes += num;
        RoleExtension.RefreshTaskProg(role, 1036);
        // Each card grants 20 of item 1070, 1 of item 1048 and 20 of item 1179. For num 10 that is
        // 200, 10 and 200, echoed as accurace, coin and p1.
        var accuNum = num * 20;
        role.GiveBonus(1070, accuNum, "势力抽卡");
        rep.Add("accurace", accuNum);
        // 获得种族币
        role.GiveBonus(1048, num, "势力抽卡");
        rep.Add("coin", num);
        // 获得势力抽卡专用道具
        var p1 = num * 20;
        role.GiveBonus(1179, p1, "势力抽卡");
        rep.Add("p1", p1);

        // 任务统计
        role.AddDailyTaskProg(6, num);
        role.AddWeeklyTaskProg(2001, num);
        role.AddThemeProg(4, num);
        role.AddThemeProg(85, num);
        // 返回responce
        return rep;
    }
}
