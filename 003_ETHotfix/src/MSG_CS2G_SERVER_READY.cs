/*
 * Inner message 7012 goes to ServerStateComponentSystem's server-ready handler with the single
 * ServerStateComponent; Process returns no DData reply.
 */
using ETModel;

namespace ETHotfix
{

    /// <summary>
    /// 上报服务器准备就绪
    /// </summary>
    public class MSG_CS2G_SERVER_READY : AInnerMessage
    {
        public override ushort MsgID => 7012;

        protected override ETTask Process(DData args) => ServerStateComponentSystem.MSG_CS2G_SERVER_READY(SingleComponent<ServerStateComponent>.Instance, args);
    }
}
