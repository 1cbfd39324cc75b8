/*
 * Category for GiftPackHeroLevel2Config rows. ConfigType and ConfigFile supply the row type and
 * resource path, and EndInit assigns the static Instance once base.EndInit completes.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class GiftPackHeroLevel2ConfigCategory : GiftPackConfigCategory
    {
        public static GiftPackHeroLevel2ConfigCategory Instance;
		
        public override Type ConfigType { get { return typeof(GiftPackHeroLevel2Config); } }
        public override string ConfigFile { get { return "Giftpack/GiftPackHeroLevel2Config"; } }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
