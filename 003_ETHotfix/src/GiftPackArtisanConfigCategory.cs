/*
 * Category for GiftPackArtisanConfig rows, marked with a Config attribute. ConfigType and
 * ConfigFile give the row type and resource path, and EndInit sets the static Instance after
 * base.EndInit.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class GiftPackArtisanConfigCategory : GiftPackConfigCategory
    {
        public static GiftPackArtisanConfigCategory Instance;
		
        public override Type ConfigType { get { return typeof(GiftPackArtisanConfig); } }
        public override string ConfigFile { get { return "Giftpack/GiftPackArtisanConfig"; } }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
