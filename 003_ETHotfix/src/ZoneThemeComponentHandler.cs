/*
 * Cross-server handlers for ids 12022 and 12023 that pass the raw request to two static routines
 * on the zone theme component singleton and return their replies.
 */
using ETModel;

namespace ETHotfix
{
    [MessageHandler(AppType.CrossServer)]
    public class CMD_G2CS_THEME_VOIDCLASH_QUERY_SCORE : AInnerCommand
    {
        public override ushort MsgID => 12022;

        /// <summary>
        /// Registered for the cross server rather than the game server, unlike the theme
        /// rank-balance handler at 7131.
        /// </summary>
        public override ETTask<DData> Handle(DData args)
        {
            return ZoneThemeComponentSystem.CMD_G2CS_THEME_VOIDCLASH_QUERY_SCORE(SingleComponent<ZoneThemeComponent>.Instance, args);
        }
    }

    [MessageHandler(AppType.CrossServer)]
    public class CMD_G2CS_THEME_VOIDCLASH_SETOLD : AInnerCommand
    {
        public override ushort MsgID => 12023;

        public override ETTask<DData> Handle(DData args)
        {
            return ZoneThemeComponentSystem.CMD_G2CS_THEME_VOIDCLASH_SETOLD(SingleComponent<ZoneThemeComponent>.Instance, args);
        }
    }
}
