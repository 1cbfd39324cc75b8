/*
 * Binds a list of guard units to a reinforcement slot, or clears every binding when no list is
 * sent. The ID is resolved through its link only to confirm that the linked team exists. Bindings
 * are written to the requested team itself, whose own LinkTeam value is then handed back to
 * SetLinkTeam. All slot and unit checks run before any binding changes.
 */
using ETModel;
namespace ETHotfix 
{
    /// <summary>
    /// 设置驻军
    /// </summary>
    public class CMD_TEAM_REINFORCEMENTS_SET : RoleCommand 
    {
        /// <summary>
        /// 命令唯一标识
        /// </summary>
        public override ushort GetMsgID()
        {
            return 3016;
        }
        
        /// <summary>
        /// 处理流程
        /// </summary>
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var teamNo = args.QueryInt("id");
            // 检查队伍是否存在
            var team = player.GetTeam(teamNo);
            if (team == null) return ResponseUtil.CommonError("Data_Error");
            var realTeam = team;
            if (realTeam.LinkTeam > 0)
            {
                team = player.GetTeam(realTeam.LinkTeam);
                if (team == null) return ResponseUtil.CommonError("Data_Error");
            }
            
            // 检查槽是否合法
            var toSlot = args.QueryInt("slot");
            // toSlot must be configured as a reinforcement slot; any other slot type rejects the
            // request before anything is read from the list.
            if (UnitSlotConfigCategory.Instance.GetSlotUnitType(toSlot) != UnitType.Reinforcements) return ResponseUtil.CommonError("Data_Error");

            // 检查兵种列表
            var unitList = args.QueryIntList("list");
            
            // 如果绑定名单为空则表示解除绑定
            if (unitList != null)
            {
                // 检查派驻者是否都是守卫
                int count = 0;
                // Each entry is checked as a slot number through GetSlotUnitType and must map to
                // Guard; the first entry that does not ends the request with nothing changed.
                foreach (var unitSlot in unitList)
                {
                    if(UnitSlotConfigCategory.Instance.GetSlotUnitType(unitSlot)==UnitType.Guard)
                    {
                        count++;
                    }
                    else
                    {
                        return ResponseUtil.CommonError("Team_Reinforcements_NoLeader");
                    }
                }
                
                // 检查所有队长总和是否超过6
                if(count>6)
                {
                    return ResponseUtil.CommonError("Team_Reinforcements_NoGuard");
                }
                // Old bindings are cleared only after every entry passed and there are at most
                // six. Each entry is then bound to toSlot in list order, so a list of seven guards
                // is refused outright.
                realTeam.ClearReinforcementsSet();
                // 逐一绑定
                for (int i = 0; i < unitList.Count; i++)
                {
                    realTeam.SetReinforcementsSet(unitList[i], toSlot, true);
                }
            }
            else
            {
                realTeam.ClearReinforcementsSet();
            }

            if (realTeam != team)
            {
                realTeam.SetLinkTeam(realTeam.LinkTeam);
            }
            return await ResponseUtil.SuccessTask();
        }
    }
}
