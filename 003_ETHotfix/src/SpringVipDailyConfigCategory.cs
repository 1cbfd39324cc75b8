/*
 * Declares the category for the Theme/SpringVipDailyConfig table, pairs it with
 * SpringVipDailyConfig, and publishes Instance after base EndInit completes.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class SpringVipDailyConfigCategory : ThemeConfigCategory
    {
        public static SpringVipDailyConfigCategory Instance;

        public override Type ConfigType => typeof(SpringVipDailyConfig);
        public override string ConfigFile => "Theme/SpringVipDailyConfig";

        public override void EndInit()
        {
			base.EndInit();
			Instance = this;
        }
    }
}
