/*
 * Category for GiftPackHeroSpiritConfig rows. Its overrides supply the row type and resource path,
 * and EndInit assigns the static Instance once base.EndInit has completed.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class GiftPackHeroSpiritConfigCategory : GiftPackConfigCategory
    {
        public static GiftPackHeroSpiritConfigCategory Instance;
		
        public override Type ConfigType { get { return typeof(GiftPackHeroSpiritConfig); } }
        public override string ConfigFile { get { return "Giftpack/GiftPackHeroSpiritConfig"; } }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
