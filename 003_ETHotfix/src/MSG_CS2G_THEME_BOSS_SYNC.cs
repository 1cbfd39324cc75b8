/*
 * Inner message 7134 goes to ThemeComponentSystem's boss sync handler with the single
 * ThemeComponent; no DData reply.
 */
using ETModel;

namespace ETHotfix
{
    public class MSG_CS2G_THEME_BOSS_SYNC : AInnerMessage
    {
        public override ushort MsgID => 7134;

        protected override ETTask Process(DData args) => ThemeComponentSystem.MSG_CS2G_THEME_BOSS_SYNC(SingleComponent<ThemeComponent>.Instance, args);
    }
}
