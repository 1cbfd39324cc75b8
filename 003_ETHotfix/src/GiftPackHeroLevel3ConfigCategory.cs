/*
 * Category for GiftPackHeroLevel3Config rows under a Config attribute. It overrides the row type
 * and resource path, and EndInit sets Instance after base.EndInit finishes.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class GiftPackHeroLevel3ConfigCategory : GiftPackConfigCategory
    {
        public static GiftPackHeroLevel3ConfigCategory Instance;
		
        public override Type ConfigType { get { return typeof(GiftPackHeroLevel3Config); } }
        public override string ConfigFile { get { return "Giftpack/GiftPackHeroLevel3Config"; } }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
