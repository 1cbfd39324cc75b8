/*
 * Category for GiftPackHeroGainConfig rows, marked with a Config attribute. Its overrides give the
 * row type and resource path, and EndInit sets Instance after base.EndInit.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class GiftPackHeroGainConfigCategory : GiftPackConfigCategory
    {
        public static GiftPackHeroGainConfigCategory Instance;
		
        public override Type ConfigType { get { return typeof(GiftPackHeroGainConfig); } }
        public override string ConfigFile { get { return "Giftpack/GiftPackHeroGainConfig"; } }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
