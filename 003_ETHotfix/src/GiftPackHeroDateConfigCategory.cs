/*
 * Category for GiftPackHeroDateConfig rows. ConfigType and ConfigFile name the row type and
 * resource path, and EndInit publishes the static Instance after base.EndInit has run.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class GiftPackHeroDateConfigCategory : GiftPackConfigCategory
    {
        public static GiftPackHeroDateConfigCategory Instance;
		
        public override Type ConfigType { get { return typeof(GiftPackHeroDateConfig); } }
        public override string ConfigFile { get { return "Giftpack/GiftPackHeroDateConfig"; } }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
