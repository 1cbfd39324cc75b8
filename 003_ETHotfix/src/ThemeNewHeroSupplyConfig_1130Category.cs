/*
 * Registers the 1130 supply table for ThemeNewHeroSupplyConfig_1130 rows and its path string, and
 * publishes Instance once base EndInit has run.
 */
using ETModel;
using System;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class ThemeNewHeroSupplyConfig_1130Category : ThemeConfigCategory
    {
        public static ThemeNewHeroSupplyConfig_1130Category Instance;
        public override Type ConfigType => typeof(ThemeNewHeroSupplyConfig_1130);
        public override string ConfigFile => "Theme/ThemeNewHeroSupplyConfig_1130";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
