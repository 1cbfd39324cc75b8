/*
 * Applies a skill to a unit through a team. The team is resolved through its link, and the unit
 * and skill config are confirmed to exist. UnitSkillUp is then called on the resolved team.
 */
using ETModel;
namespace ETHotfix 
{
    /// <summary>
    /// 上技能书
    /// </summary>
    public class CMD_TEAM_SKILL_UP : RoleCommand
    {
        /// <summary>
        /// 命令唯一标识
        /// </summary>
        public override ushort GetMsgID()
        {
            return 3014;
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
            
            var unitId = args.QueryLong("targetId");
            var unit = player.GetUnit(unitId);
            if (unit == null) return ResponseUtil.CommonError("Unit_NoFound");

            var skillId = args.QueryInt("skillId");
            var skillConfig = UnitSkillConfigCategory.Instance.Get(skillId);
            if (skillConfig == null) return ResponseUtil.CommonError("Data_Error");
            
            // All three lookups come first, so a missing team, unit or skill config returns an
            // error with the team untouched; the skill ID and unit go straight to UnitSkillUp.
            team.UnitSkillUp(skillId, unit);
            // As in the other team commands, a redirected request hands realTeam's own LinkTeam
            // back to SetLinkTeam afterwards.
            if (realTeam != team)
            {
                realTeam.SetLinkTeam(realTeam.LinkTeam);
            }
            return await ResponseUtil.SuccessTask();
        }
    }
}
