/*
 * Renames a team after the name passes the word filter. Linked teams are refused outright rather
 * than redirected to the team they point at.
 */
using ETModel;
namespace ETHotfix 
{
    public class CMD_TEAM_SET_NAME : RoleCommand 
    {
        /// <summary>
        /// 命令唯一标识
        /// </summary>
        public override ushort GetMsgID()
        {
            return 3007;
        }
        
        /// <summary>
        /// 处理流程
        /// </summary>
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var team = player.GetTeam(args.QueryInt("id"));
            if (team == null || team.IsLink()) return ResponseUtil.CommonError("Data_Error");

            // 队伍名称合法性校验
            var name = args.QueryString("name");
            // VerifyTeamName yields null for an accepted name and otherwise an error key, which is
            // sent back as-is; the name is stored only after acceptance.
            var check = await WordFilterSystem.VerifyTeamName(WordFilterComponent.Instance, player, name);
            if (check != null) return ResponseUtil.CommonError(check);

            team.Name = name;
            
            return await ResponseUtil.SuccessTask();
        }
    }
}
