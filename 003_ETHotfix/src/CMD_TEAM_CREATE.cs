/*
 * Creates a team of the requested type for the role when it does not already have one; type values
 * below 100 are refused with Data_Error.
 */
using ETModel;
namespace ETHotfix 
{
    public class CMD_TEAM_CREATE : RoleCommand 
    {
        /// <summary>
        /// 命令唯一标识
        /// </summary>
        public override ushort GetMsgID()
        {
            return 3004;
        }
        
        /// <summary>
        /// 处理流程
        /// </summary>
        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            var type = args.QueryEnum<TeamType>("teamType");
            if ((int)type < 100) return ResponseUtil.CommonError("Data_Error");
            // An existing team of that type still reports success, so repeating the request
            // creates nothing new.
            if (role.ExistTeam(type)) return ResponseUtil.Success;
            role.Teams.Create(type);
            return await ResponseUtil.SuccessTask();
        }
    }
}
