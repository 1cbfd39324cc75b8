/*
 * Routes inner command 7027 to PlayerComponentSystem's team power query, passing the single
 * PlayerComponent and the request args.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 角色查询队伍战力
    /// </summary>
    public class CMD_G2G_ROLE_TEAM_POWER : AInnerCommand
    {
        public override ushort MsgID => 7027;

        public override ETTask<DData> Handle(DData args) => PlayerComponentSystem.CMD_G2G_ROLE_TEAM_POWER(SingleComponent<PlayerComponent>.Instance, args);
    }
}
