/*
 * Looks up another actor's team of the requested type and sends it back to the requester; nothing
 * of the calling player's own data is read.
 */
using System;
using ETModel;
namespace ETHotfix 
{
    /// <summary>
    /// 查询他人的队伍信息
    /// </summary>
    public class CMD_QUERY_OTHERTEAM : RoleCommand 
    {
        /// <summary>
        /// 命令唯一标识
        /// </summary>
        public override ushort GetMsgID()
        {
            return 3012;
        }
        
        /// <summary>
        /// 处理流程
        /// </summary>
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var actorid = args.QueryLong("ActorId");
            var teamtype = args.QueryEnum<TeamType>("TeamType");
            // The lookup is awaited, and whatever it yields is wrapped unchanged under the "data"
            // key of the reply.
            var data = await PlayerComponentSystem.GetPlayerTeam(PlayerComponent.Instance, actorid, teamtype);
            //向查询着返回查询内容
            return new DData("data", data);
        }
    }
}
