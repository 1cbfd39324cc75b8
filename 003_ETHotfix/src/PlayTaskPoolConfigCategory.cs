/*
 * Registers the PlayTaskPoolConfig table for PlayTaskPoolConfig rows and, only after base.EndInit
 * returns, keeps the category in the static Instance.
 */
using ETModel;
using System;
namespace ETHotfix
{
    [ConfigAttribute(-1073741568)]
    public class PlayTaskPoolConfigCategory : ACategory<PlayTaskPoolConfig>
    {
        public static PlayTaskPoolConfigCategory Instance;

        public override Type ConfigType => typeof(PlayTaskPoolConfig);

        public override string ConfigFile => "PlayTaskPoolConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
