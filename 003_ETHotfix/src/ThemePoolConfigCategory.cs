/*
 * Registers the theme pool table directly on ACategory of ThemePoolConfig, not
 * ThemeConfigCategory, and sets the static Instance after base EndInit.
 */
using ETModel;
using System;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class ThemePoolConfigCategory : ACategory<ThemePoolConfig>
    {
        public static ThemePoolConfigCategory Instance;
        public override Type ConfigType => typeof(ThemePoolConfig);
        public override string ConfigFile => "Theme/ThemePoolConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
