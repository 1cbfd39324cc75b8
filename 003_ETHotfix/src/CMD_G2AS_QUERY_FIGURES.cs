/*
 * Handles inner command 10004 by passing the request to AreaFigureComponentSystem on the shared
 * AreaFigureComponent and returning that task's reply directly.
 */
using ETModel;
namespace ETHotfix
{
    public class CMD_G2AS_QUERY_FIGURES : AInnerCommand
    {
        public override ushort MsgID { get => 10004; }

        public override ETTask<DData> Handle(DData args)
        {
             return AreaFigureComponentSystem.CMD_G2AS_QUERY_FIGURES(
                 SingleComponent<AreaFigureComponent>.Instance, args) ;
        }
    }
}
