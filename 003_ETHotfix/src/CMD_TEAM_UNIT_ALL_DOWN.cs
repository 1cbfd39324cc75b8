/*
 * Removes one unit from each team in a list, after checking that the unit exists and may be taken
 * off, and optionally removes it from the home guard too. Each team ID is resolved through its
 * link. A team refuses the removal when the unit is a guard and the team has at most one guard, or
 * when the void-clash check fails.
 */
using System;
using ETModel;
namespace ETHotfix 
{
    public class CMD_TEAM_UNIT_ALL_DOWN : RoleCommand
    {
        /// <summary>
        /// 命令唯一标识
        /// </summary>
        public override ushort GetMsgID()
        {
            return 3015;
        }
        
        /// <summary>
        /// 处理流程
        /// </summary>
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            // 检查单位实体是否存在
            var unitId = args.QueryLong("iid");
            var unit = player.GetUnit(unitId);
            if (unit == null)
            {
                return ResponseUtil.CommonError("Unit_NoFound");
            }
            
            // 检查能否卸下
            if (!unit.CanTakeOff())
            {
                return ResponseUtil.CommonError("Unit_Cant_TakeOff");
            }

            // The home guard removal happens before the list is read, so it stays in effect even
            // if the list is missing or a later team check fails.
            if (args.QueryBoolean("h"))
            {
                player.HomeGuardInfo.DownUnit(unit.IID);
            }
            var list = args.QueryIntList("list");
            if (list == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            // Teams are handled one at a time, so teams earlier in the list keep their removal
            // when a later one returns an error and resonance is not refreshed.
            for (int i = 0; i < list.Count; i++)
            {
                var team = player.GetTeam(list[i]);
                if (team == null) return ResponseUtil.CommonError("Data_Error");
                var realTeam = team;
                if (realTeam.LinkTeam > 0)
                {
                    team = player.GetTeam(realTeam.LinkTeam);
                    if (team == null) return ResponseUtil.CommonError("Data_Error");
                }
                if (unit.Config().UnitType == UnitType.Guard && team.GetGuardCount() <= 1) return ResponseUtil.CommonError("Unit_GuardRequire");

                // 检查无主之战位置冲突规则
                var voidClashResult = team.CheckVoidClashRule();
                if (voidClashResult != null)
                {
                    return ResponseUtil.CommonError(voidClashResult);
                }
                // The slot is read before UnitDown so the update message reports where the unit
                // stood.
                var slot = team.GetSlot(unit.IID);
                team.UnitDown(unit);
                if (realTeam != team)
                {
                    realTeam.SetLinkTeam(realTeam.LinkTeam);
                    player.AddExtraMessage(53, realTeam.No, slot); //团队更新消息
                }
            }
            //校验是否特殊奥义
            if (player.IsUnlockResonance())
                player.ResonanceInfo.RefreshHolyResonance();
            return await ResponseUtil.SuccessTask();
        }
    }
}
