/*
 * Inner message 7014 goes to FigureComponentSystem's listen-figures handler with the single
 * FigureComponent; Process returns no DData reply.
 */
using ETModel;

namespace ETHotfix
{

    /// <summary>
    /// 监控区服玩家群像
    /// </summary>
    public class MSG_CS2G_LISTEN_FIGURES : AInnerMessage
    {
        public override ushort MsgID => 7014;

        protected override ETTask Process(DData args) => FigureComponentSystem.MSG_CS2G_LISTEN_FIGURES(SingleComponent<FigureComponent>.Instance, args);
    }
}
