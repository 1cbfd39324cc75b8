/*
 * Inner message 7036 goes to GameWorldSystem's world sync handler with the single
 * GameWorldComponent; Process returns no DData reply.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 同步服务器世界数据
    /// </summary>
    public class MSG_CS2G_WORLD_SYNC_DATA : AInnerMessage
    {
        public override ushort MsgID => 7036;

        protected override ETTask Process(DData args) => GameWorldSystem.MSG_CS2G_WORLD_SYNC_DATA(SingleComponent<GameWorldComponent>.Instance, args);
    }
}
