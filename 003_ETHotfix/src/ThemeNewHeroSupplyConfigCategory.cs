/*
 * Registers the new-hero supply table with ThemeNewHeroSupplyConfig as its row type and its path
 * string, and sets the static Instance only after base EndInit has finished.
 */
using ETModel;
using System;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class ThemeNewHeroSupplyConfigCategory : ThemeConfigCategory
    {
        public static ThemeNewHeroSupplyConfigCategory Instance;
        public override Type ConfigType => typeof(ThemeNewHeroSupplyConfig);
        public override string ConfigFile => "Theme/ThemeNewHeroSupplyConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
