/*
 * Places a unit into a team slot, or moves it there if it already sits elsewhere in the team. Lock
 * and team rules are checked on the requested team, while the placement goes to the team it links
 * to. A series of checks each return an error key on failure. Afterwards, reinforcement placements
 * add a task record, resonance may refresh, and the hero power ranking is updated.
 */
using System.Linq;
using ETModel;
namespace ETHotfix
{
    public class CMD_TEAM_UNIT_UP : RoleCommand
    {
        /// <summary>
        /// 命令唯一标识
        /// </summary>
        public override ushort GetMsgID()
        {
            return 3001;
        }

        /// <summary>
        /// 处理流程
        /// </summary>
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var teamNo = args.QueryInt("id");
            var team = player.GetTeam(teamNo);
            if (team == null) return ResponseUtil.CommonError("Data_Error");
            var realTeam = team;
            if (realTeam.LinkTeam > 0)
            {
                team = player.GetTeam(realTeam.LinkTeam);
                if (team == null) return ResponseUtil.CommonError("Data_Error");
            }
            // 检查是否锁定
            if (realTeam.Lock)
            {
                return ResponseUtil.CommonError("Team_Lock");
            }

            // 检查单位实体是否存在
            var unitId = args.QueryLong("iid");
            var unit = player.GetUnit(unitId);
            if (unit == null)
            {
                return ResponseUtil.CommonError("Unit_NoFound");
            }
            var slot = args.QueryInt("slot");
            var slotConfig = UnitSlotConfigCategory.Instance.Get(slot);
            if (slotConfig == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            // 阵营规则校验(试炼塔)
            var themeRule = realTeam.No.CheckTeamRule(slot, unit, team);
            if (themeRule != null)
            {
                return ResponseUtil.CommonError(themeRule);
            }
            // 主题协议阵营规则校验(迷宫协议)
            var mazeRule = player.MazeInfo.CheckTeamRule(realTeam.No, slot, unit, team);
            if (mazeRule != null)
            {
                return ResponseUtil.CommonError(mazeRule);
            }
            // 检查位置是否开启
            if (!player.IsSlotUnlock(slot))
            {
                return ResponseUtil.CommonError("Unit_Slot_Lock");
            }

            // 检查兵种类型是否符合位置类型
            if (slotConfig.UnitType != unit.Config().UnitType)
            {
                // 如果是 英雄想上援军位置，则允许
                if (!unit.IsHero() || slotConfig.UnitType != UnitType.Reinforcements)
                {
                    return ResponseUtil.CommonError("Data_Error");
                }
            }

            // 检查关联兵种，关联兵种必须同时存在
            if (unit.Link > 0 && team.HasUnit(unit.Link) || unit.Linked > 0 && team.HasUnit(unit.Linked))
            {
                // Refused when the unit's Link or Linked partner is already in the resolved team,
                // so the two cannot share it.
                return ResponseUtil.CommonError("Link_Only_One");
            }
            // 检查是否最后一名守卫
            {
                // 排除驻军的情况
                if (slotConfig.UnitType == UnitType.Reinforcements && unit.IsGuard()
                    && team.GetGuardCount() <= 1)
                {
                    // 上驻军，并且身上驻军数量<=1
                    // 被上阵的量是无关紧要的，因为不管被上阵的如何，团队的守卫不可能为0
                    var originUnit = team.GetUnit(slot);
                    // Only a leader already in the target reinforcement slot blocks the placement;
                    // an empty slot or a non-leader occupant lets it through.
                    if (originUnit != null && originUnit.IsLeader()) return ResponseUtil.CommonError("Unit_GuardRequire");
                }
            }
            //校验是否特殊奥义
            bool changeHolyResonance = player.IsUnlockResonance() && (
                player.ResonanceInfo.CheckResonanceHolyItem(team.GetUnit(slot)?.UnitId??0) ||
                player.ResonanceInfo.CheckResonanceHolyItem(unit.UnitId));
            // The resonance flag above is computed before anything moves, so it sees the slot's
            // current occupant, or UnitId 0 when the slot is empty.
            var isMulti = unit.IsHero() || team.IsMultiPartMutex();
            //不同单位配置id可以上阵相同unitId的英雄（佣兵）
            var (mega, megaTeam) = team.GetSlotMulti(unit.IID, 0, isMulti);
            // 检查单位是否重复上阵
            if (mega != 0)
            {
                // mega is the slot where this unit instance already sits and megaTeam is its team,
                // with 0 when none; a hero found in a different team is refused.
                if (megaTeam != team.No && unit.IsHero())
                {
                    //相同单位不同配置
                     return ResponseUtil.CommonError("Unit_UpMulti");
                }
                if (mega == slot)
                {
                    if(slotConfig.UnitType == UnitType.Army)
                        return ResponseUtil.CommonError("Army_Up_Same");
                    return ResponseUtil.CommonError("Unit_Up_Same");
                }

                // 检查卡槽是否重复
                // 已上阵，交换位置
                team.UnitSwap(unit, mega, slot);
                if (realTeam != team)
                {
                    realTeam.SetLinkTeam(realTeam.LinkTeam);
                    player.AddExtraMessage(53, realTeam.No, mega); //团队更新消息
                    player.AddExtraMessage(53, realTeam.No, slot); //团队更新消息
                }
            }
            else
            {
                // A hero not yet placed is also looked up by its UnitId, so a second copy of the
                // same hero config is refused even as a different instance.
                if (unit.IsHero())
                {
                    (mega, _) = team.GetSlotMulti(0, unit.UnitId, true);
                    if (mega != 0)
                    {
                        // 相同配置已上阵
                        return ResponseUtil.CommonError("Unit_Up_SameConfig");
                    }
                }

                // 检查卡槽是否满员
                if (team.CheckFullUp(unit.Config().UnitType))
                {
                    return ResponseUtil.CommonError("Unit_Upper");
                }

                // 检查无主之战位置冲突规则
                var voidClashResult = team.CheckVoidClashRule();
                if (voidClashResult != null)
                {
                    return ResponseUtil.CommonError(voidClashResult);
                }

                // 通用出战前检查
                var response = BeforeUnitUp(player, realTeam, unit, slot);
                if (response != null)
                {
                    return response;
                }
                // 登入主队
                if (realTeam != team && realTeam.LinkTeam == 0)
                {
                    // If the requested team's link now reads 0 although it was positive when
                    // resolved, the unit goes onto realTeam itself and the link refresh below is
                    // skipped.
                    team = realTeam;
                }

                // 上阵
                team.UnitUp(slot, unit);
                if (realTeam != team)
                {
                    realTeam.SetLinkTeam(realTeam.LinkTeam);
                    player.AddExtraMessage(53, realTeam.No, slot); //团队更新消息
                }
            }

            // 援军上阵
            if (UnitSlotConfigCategory.Instance.IsReinforcements(slot))
            {
                // Counted for both swaps and new placements into a reinforcement slot.
                player.Role.AddTaskRecord(1121, 1);
            }

            if(changeHolyResonance)
                player.ResonanceInfo.RefreshHolyResonance();
            // 战力榜
            player.Role.TrySetMaxHeroPower(unit);

            return await ResponseUtil.SuccessTask();
        }

        /// <summary>
        /// Returns an error response to stop the placement or null to go on; the unit must allow
        /// take-on. For team number 36 with a unit of Type 5, the unit's IID must be in the
        /// secret-map hero list, and the team is then passed to ResetByLink with 0.
        /// </summary>
        DData BeforeUnitUp(Player player, TeamEns realTeam, UnitEns unitEns, int slot)
        {
            var teamNo = realTeam.No;
            if (!unitEns.CanTakeOn()) return ResponseUtil.CommonError("Unit_Cant_TakeOn");

            if (realTeam.No == 36 && unitEns.Type == 5)
            {
                var heroList = player.SecretMapInfo.GetHeroList();
                //主题无法上阵考验守卫以及任意无链接的面板英雄
                if (heroList == null || !heroList.Contains(unitEns.IID))
                    return ResponseUtil.CommonError("Data_Error");
                // This runs before the caller places the unit, and the caller rereads
                // realTeam.LinkTeam afterwards.
                player.TeamContainer.ResetByLink(teamNo, 0);
            }
            return null;
        }
    }
}
