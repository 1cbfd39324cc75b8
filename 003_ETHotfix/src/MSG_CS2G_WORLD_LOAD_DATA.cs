/*
 * Inner message 7035 goes to GameWorldSystem's world load handler with the single
 * GameWorldComponent; Process returns no DData reply.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 加载服务器世界数据
    /// </summary>
    public class MSG_CS2G_WORLD_LOAD_DATA : AInnerMessage
    {
        public override ushort MsgID => 7035;

        protected override ETTask Process(DData args) => GameWorldSystem.MSG_CS2G_WORLD_LOAD_DATA(SingleComponent<GameWorldComponent>.Instance, args);
    }
}
