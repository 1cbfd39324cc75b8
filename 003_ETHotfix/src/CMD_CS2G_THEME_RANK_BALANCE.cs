/*
 * Game-server handler for id 7131 that passes the raw request to the theme component singleton's
 * rank-balance routine.
 */
using ETModel;

namespace ETHotfix
{
    [MessageHandler(AppType.GameServer)]
    public class CMD_CS2G_THEME_RANK_BALANCE : AInnerCommand
    {
        public override ushort MsgID => 7131;

        public override ETTask<DData> Handle(DData args)
        {
            return ThemeComponentSystem.CMD_CS2G_THEME_RANK_BALANCE(SingleComponent<ThemeComponent>.Instance, args);
        }
    }
}
