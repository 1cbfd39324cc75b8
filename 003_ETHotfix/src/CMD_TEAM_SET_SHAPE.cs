/*
 * Changes a team's shape, writing it to the linked team when the requested one points elsewhere.
 * The use is logged on the player's entry for that shape, and the requested team's link value is
 * then passed back to SetLinkTeam.
 */
using System;
using ETModel;
namespace ETHotfix 
{
    public class CMD_TEAM_SET_SHAPE : RoleCommand
    {
        /// <summary>
        /// 命令唯一标识
        /// </summary>
        public override ushort GetMsgID()
        {
            return 3009;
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
            var shape = args.QueryInt("shape");
            // The shape must be unlocked for the player, and choosing the shape the resolved team
            // already has is refused.
            if (!player.ShapeContainer.IsShapeUnlock(shape)) return ResponseUtil.CommonError("Data_Error");
            if (team.Shape == shape) return ResponseUtil.CommonError("");

            // 检查是否重设
            var errorMessage = realTeam.CheckSetShape(shape);
            if (errorMessage != null)
            {
                return ResponseUtil.CommonError(errorMessage);
            }

            // 设置形象
            team.SetShape(shape);
            
            // 日志
            player.ShapeContainer.Get(shape).LogShapeSet();
            if (realTeam != team)
            {
                realTeam.SetLinkTeam(realTeam.LinkTeam);
            }
            return await ResponseUtil.SuccessTask();
        }
    }
}
