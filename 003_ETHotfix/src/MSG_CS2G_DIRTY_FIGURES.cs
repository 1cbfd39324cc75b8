/*
 * Inner message 7015 goes to FigureComponentSystem's dirty-figures handler with the single
 * FigureComponent; Process returns no DData reply.
 */
using ETModel;

namespace ETHotfix
{

    /// <summary>
    /// 区服玩家群像变更
    /// </summary>
    public class MSG_CS2G_DIRTY_FIGURES : AInnerMessage
    {
        public override ushort MsgID => 7015;

        protected override ETTask Process(DData args) => FigureComponentSystem.MSG_CS2G_DIRTY_FIGURES(SingleComponent<FigureComponent>.Instance, args);
    }
}
