/*
 * Registers the national-day supply table: it gives ThemeNationalDaySupplyConfig as the row type
 * and the path string, and publishes itself as Instance after base EndInit completes.
 */
using ETModel;
using System;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class ThemeNationalDaySupplyConfigCategory : ThemeConfigCategory
    {
        public static ThemeNationalDaySupplyConfigCategory Instance;
        public override Type ConfigType => typeof(ThemeNationalDaySupplyConfig);
        public override string ConfigFile => "Theme/ThemeNationalDaySupplyConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
