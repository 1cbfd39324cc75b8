/*
 * Handles message 6056, a single score draw for roles at charge level 3 or above. It deducts 1000
 * accumulated score and runs one DrawType.Score draw. The SS and SSS guards of 15 and 45 are
 * loaded from the role's saved counters, which are stored back after the draw.
 */
using CenterModel;
using ETModel;

namespace ETHotfix;

public class CMD_DRAW_SCORE_START : RoleCommand
{
    public override ushort GetMsgID() => 6056;

    public override async ETTask<DData> ProcessCommand(Role role, DData args)
    {
        if (role.Charge.Level < 3) return ResponseUtil.CommonError("Unlock_Function");
        // 检查是否积分抽卡够了
        if (role.DrawInfo.AccuScore < 1000) return ResponseUtil.CommonError("Draw_DrawAccu_Cost");
        
        role.DrawInfo.AccuScore -= 1000;
        // 载入抽卡
        var param = new DrawParam(0, 0);
        // 设置加权
        param.SetExtra(60, HornType.None, false);
        // 设置一下特殊属性
        param.OrangeSSGuard = 15;
        param.OrangeSSTimes = role.DrawInfo.GuardScoreSSTimes;
        param.OrangeSSSGuard = 45;
        param.OrangeSSSTimes = role.DrawInfo.GuardScoreSSSTimes;
        var rep = role.TryDraw(DrawType.Score, 1, ref param, "积分招募");
        // 记录必出属性
        role.DrawInfo.GuardScoreSSTimes = param.OrangeSSTimes;
        role.DrawInfo.GuardScoreSSSTimes = param.OrangeSSSTimes;
        return rep;
    }
}
