/*
 * Takes every unit off a team, following its link to the team it points at. An extra message of
 * kind 13 is then queued for each team in that team's LinkedList. Finally the requested team's own
 * link value is handed back to SetLinkTeam when the request was redirected.
 */
using ETModel;
namespace ETHotfix 
{
    public class CMD_TEAM_RESET : RoleCommand
    {
        /// <summary>
        /// 命令唯一标识
        /// </summary>
        public override ushort GetMsgID()
        {
            return 3005;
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
            
            // An empty team is refused before anything is removed or any message is queued.
            if (team.IsEmpty()) return ResponseUtil.CommonError("");

            // 清空卸下
            team.UnitDown();
            if (team.LinkedList != null)
            {
                foreach (var no in team.LinkedList)
                {
                    var linkTeam = player.GetTeam(no);
                    if (linkTeam == null)
                    {
                        continue;
                    }
                    // Teams in LinkedList that the player does not have are skipped; each
                    // remaining one sends its team type followed by its number twice.
                    player.AddExtraMessage(13, (int)TeamConfig.GetTeamType(linkTeam.No), linkTeam.No, linkTeam.No);
                }
            }
            // Runs only when the ID was redirected, passing realTeam's unchanged LinkTeam back to
            // SetLinkTeam.
            if (realTeam != team)
            {
                realTeam.SetLinkTeam(realTeam.LinkTeam);
            }
            return await ResponseUtil.SuccessTask();
        }
    }
}
