/*
 * Category for GiftPackHolyConfig rows under a Config attribute. ConfigType and ConfigFile give
 * the row type and resource path, and EndInit sets Instance after base.EndInit.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class GiftPackHolyConfigCategory : GiftPackConfigCategory
    {
        public static GiftPackHolyConfigCategory Instance;
		
        public override Type ConfigType { get { return typeof(GiftPackHolyConfig); } }
        public override string ConfigFile { get { return "Giftpack/GiftPackHolyConfig"; } }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
