/*
 * Routes inner command 7028 to PlayerComponentSystem's role attribute query, passing the single
 * PlayerComponent and the request args.
 */
using ETModel;

namespace ETHotfix
{

    /// <summary>
    /// 角色查询属性
    /// </summary>
    public class CMD_G2G_ROLE_ATTRIB : AInnerCommand
    {
        public override ushort MsgID => 7028;

        public override ETTask<DData> Handle(DData args) => PlayerComponentSystem.CMD_G2G_ROLE_ATTRIB(SingleComponent<PlayerComponent>.Instance, args);
    }
}
