/*
 * Routes inner command 7026 to PlayerComponentSystem's role team query, passing the single
 * PlayerComponent and the request args.
 */
using ETModel;

namespace ETHotfix
{

    /// <summary>
    /// 角色查询队伍
    /// </summary>
    public class CMD_G2G_ROLE_TEAM : AInnerCommand
    {
        public override ushort MsgID => 7026;

        public override ETTask<DData> Handle(DData args) => PlayerComponentSystem.CMD_G2G_ROLE_TEAM(SingleComponent<PlayerComponent>.Instance, args);
    }
}
