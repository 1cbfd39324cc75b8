/*
 * Routes inner command 7010 to PlayerComponentSystem's player query, passing the single
 * PlayerComponent and args.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_G2G_QUERY_PALYER : AInnerCommand
    {
        public override ushort MsgID => 7010;

        public override ETTask<DData> Handle(DData args) => PlayerComponentSystem.CMD_G2G_QUERY_PALYER(SingleComponent<PlayerComponent>.Instance, args);
    }
}
