/*
 * Handles one-way message 10002 by passing its arguments to AreaFigureComponentSystem on the
 * shared AreaFigureComponent; no reply data is produced.
 */
using ETModel;

namespace ETHotfix
{
    public class MSG_AS2AS_FIGURES_DIRTY : AInnerMessage
    {
        public override ushort MsgID { get => 10002; }

        protected override ETTask Process(DData args)
        {
             return AreaFigureComponentSystem.MSG_AS2AS_FIGURES_DIRTY(
                 SingleComponent<AreaFigureComponent>.Instance, args);
        }
    }
}
