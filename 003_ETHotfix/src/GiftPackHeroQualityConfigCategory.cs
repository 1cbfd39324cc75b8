/*
 * Category for GiftPackHeroQualityConfig rows, marked with a Config attribute. ConfigType and
 * ConfigFile give the row type and resource path, and EndInit sets the static Instance after
 * base.EndInit returns.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class GiftPackHeroQualityConfigCategory : GiftPackConfigCategory
    {
        public static GiftPackHeroQualityConfigCategory Instance;
		
        public override Type ConfigType { get { return typeof(GiftPackHeroQualityConfig); } }
        public override string ConfigFile { get { return "Giftpack/GiftPackHeroQualityConfig"; } }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
