/*
 * Category for GiftPackGloryPassConfig rows. ConfigType and ConfigFile supply the row type and
 * resource path, and EndInit stores this object in the static Instance after base.EndInit.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class GiftPackGloryPassConfigCategory : GiftPackConfigCategory
    {
        public static GiftPackGloryPassConfigCategory Instance;
		
        public override Type ConfigType { get { return typeof(GiftPackGloryPassConfig); } }
        public override string ConfigFile { get { return "Giftpack/GiftPackGloryPassConfig"; } }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
