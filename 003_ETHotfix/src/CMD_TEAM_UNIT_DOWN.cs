/*
 * Takes one unit off a team, writing to the linked team when the requested team points at one. The
 * unit must exist and allow take-off. The last guard may only leave where the rules allow it, and
 * the void-clash check must pass before UnitDown runs.
 */
using ETModel;
namespace ETHotfix
{
    public class CMD_TEAM_UNIT_DOWN : RoleCommand
    {
        /// <summary>
        /// 命令唯一标识
        /// </summary>
        public override ushort GetMsgID()
        {
            return 3002;
        }

        /// <summary>
        /// 处理流程
        /// </summary>
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var team = player.GetTeam(args.QueryInt("id"));
            if (team == null) return ResponseUtil.CommonError("Data_Error");
            var realTeam = team;
            if (realTeam.LinkTeam > 0)
            {
                team = player.GetTeam(realTeam.LinkTeam);
                if (team == null) return ResponseUtil.CommonError("Data_Error");
            }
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

            // 检查是否最后一名守卫
            var slot = team.GetSlot(unit.IID);
            // All four conditions must hold to refuse: the slot is not a reinforcement slot, the
            // unit is a guard, the team has at most one guard, and TeamConfig does not allow all
            // guards down for this team number. A guard in a reinforcement slot is therefore never
            // blocked here.
            if (!UnitSlotConfigCategory.Instance.IsReinforcements(slot) && unit.IsGuard() && team.GetGuardCount() <= 1 && !TeamConfig.CanAllGuardDown(team.No))
            {
                return ResponseUtil.CommonError("Unit_GuardRequire");
            }

            // 检查无主之战位置冲突规则
            var voidClashResult = team.CheckVoidClashRule();
            if (voidClashResult != null)
            {
                return ResponseUtil.CommonError(voidClashResult);
            }
            
            // 卸下
            team.UnitDown(unit);
            if (realTeam != team)
            {
                realTeam.SetLinkTeam(realTeam.LinkTeam);
                // The message carries the slot that was read before the unit came off.
                player.AddExtraMessage(53, realTeam.No, slot); //团队更新消息
            }
            //校验是否特殊奥义
            if (player.IsUnlockResonanceHoly() &&
                player.ResonanceInfo.CheckResonanceHolyItem(unit.UnitId))
                player.ResonanceInfo.RefreshHolyResonance();
            return await ResponseUtil.SuccessTask();
        }
    }
}
