/*
 * Dist-server handler that forwards the request unchanged to the dist component singleton and
 * returns that reply.
 */
using ETModel;

namespace ETHotfix
{
    [MessageHandler(AppType.DistServer)]
    public class CMD_P2D_QUERY_LOGIN_HISTORY : AInnerCommand
    {
        public override ushort MsgID => 3001;


        public override ETTask<DData> Handle(DData args)
        {
            return DistServerComponentSystem.CMD_P2D_QUERY_LOGIN_HISTORY(SingleComponent<DistServerComponent>.Instance, args);
        }
    }
}
