/*
 * Category for GiftPackDateConfig rows. It names the row type and resource path through overrides,
 * and it assigns the static Instance only once base.EndInit has returned.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class GiftPackDateConfigCategory : GiftPackConfigCategory
    {
        public static GiftPackDateConfigCategory Instance;
		
        public override Type ConfigType { get { return typeof(GiftPackDateConfig); } }
        public override string ConfigFile { get { return "Giftpack/GiftPackDateConfig"; } }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
