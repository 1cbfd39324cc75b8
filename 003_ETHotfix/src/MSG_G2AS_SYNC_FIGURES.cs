/*
 * Handles one-way message 10005 by passing its arguments to AreaFigureComponentSystem on the
 * shared AreaFigureComponent; no reply data is produced.
 */
using ETModel;

namespace ETHotfix
{
    public class MSG_G2AS_SYNC_FIGURES : AInnerMessage
    {
        public override ushort MsgID { get => 10005; }

        protected override ETTask Process(DData args)
        {
             return AreaFigureComponentSystem.MSG_G2AS_SYNC_FIGURES(
                 SingleComponent<AreaFigureComponent>.Instance, args);
        }
    }
}
