/*
 * Category for GiftPackHeroAwakenConfig rows under a Config attribute. It overrides the row type
 * and resource path, and EndInit sets Instance only after base.EndInit returns.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class GiftPackHeroAwakenConfigCategory : GiftPackConfigCategory
    {
        public static GiftPackHeroAwakenConfigCategory Instance;
		
        public override Type ConfigType { get { return typeof(GiftPackHeroAwakenConfig); } }
        public override string ConfigFile { get { return "Giftpack/GiftPackHeroAwakenConfig"; } }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
