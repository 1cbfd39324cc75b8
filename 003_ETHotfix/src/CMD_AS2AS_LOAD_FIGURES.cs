/*
 * Handles inner command 10001 by passing the request to AreaFigureComponentSystem on the shared
 * AreaFigureComponent and returning that task's reply directly.
 */
using ETModel;
namespace ETHotfix
{
    public class CMD_AS2AS_LOAD_FIGURES : AInnerCommand
    {
        public override ushort MsgID { get => 10001; }

        public override ETTask<DData> Handle(DData args)
        {
             return AreaFigureComponentSystem.CMD_AS2AS_LOAD_FIGURES(
                 SingleComponent<AreaFigureComponent>.Instance, args);
        }
    }
}
